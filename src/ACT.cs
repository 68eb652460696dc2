/*
 * Runs a stage frame by frame. ActMain spins until a frame's time has passed, reads the keys into
 * held and newly pressed bits, and hands the frame to the handler for the current iゲーム状態; it then
 * draws and plays sounds. The handlers talk through static fields. Event_Act and Play_Act move
 * between states by setting iゲーム状態, while the pause, clear and game-over handlers return a result
 * that ActMain passes out. Keys must be read before the handler runs, since the handlers act on
 * this frame's iエッジ入力.
 */
namespace cast_a_net {
    using static DxLibDLL.DX;

    partial class GAME{
        // 状態別処理の戻り値：ループを続ける
        const int I結果＿継続 = -2;
        /// <summary>
        /// The stage's frame loop. Returns -1 when the window closes or Escape is pressed, 1 to go
        /// back to the title, and 2 to retry the stage.
        /// </summary>
        static int ActMain(){
            int i結果 = I結果＿継続;
            i現在時刻 = GetNowCount();
            while(ProcessMessage() == 0 && CheckHitKey(KEY_INPUT_ESCAPE) == 0){
                // Busy wait. Subtracting the tick counts keeps the gap right even when the int
                // counter wraps.
                while(GetNowCount() - i現在時刻 < D１フレーム時間){
                }
                i現在時刻 = GetNowCount();
                if(i現在時刻 - iＦＰＳ計測時刻 >= 1000){
                    iＦＰＳ = iＦＰＳカウンタ;
                    iＦＰＳカウンタ = 0;
                    iＦＰＳ計測時刻 = i現在時刻;
                }
                int i一時保存 = GetJoypadInputState(DX_INPUT_KEY_PAD1);
                // A bit is new only when it is set now and was clear last frame: 0x10 held and now
                // 0x11 gives 0x01, so a held key counts once.
                iエッジ入力 = i一時保存 & (~i入力);
                i入力 = i一時保存;
                // ゲーム状態別の処理
                if(iゲーム状態 == I状態＿イベント){
                    Event_Act();
                }
                else if(iゲーム状態 == I状態＿プレイ){
                    Play_Act();
                }
                else if(iゲーム状態 == I状態＿ポーズ){
                    i結果 = Pause_Act();
                }
                else if(iゲーム状態 == I状態＿ゲームクリア){
                    i結果 = Clear_Act();
                }
                else if(iゲーム状態 == I状態＿ゲームオーバー){
                    i結果 = Over_Act();
                }
                // 描画
                DrawActScreen();
                // This runs after the handler, so sounds it flagged with FlagOn this frame reach
                // seＳＥ.Play in the same frame, even on a frame that returns a result.
                seＳＥ.Play();
                iＦＰＳカウンタ++;
                if(i結果 != I結果＿継続){
                    return i結果;
                }
            }
            return -1;
        }
        /// <summary>
        /// One conversation step every I文字表示時間 frames. "G" + n changes the face; in text, B
        /// waits for the decide key, E ends, @ starts a new line and C clears the window.
        /// </summary>
        public static void Event_Act(){
            // Only a fresh press releases the wait, so a decide key held from before cannot skip
            // the page; nothing else advances meanwhile.
            if(bキーウェイトフラグ == true){
                if((iエッジ入力 & kcキーコンフィグ.iキー[Iキー＿決定]) != 0){
                    bキーウェイトフラグ = false;
                }
                return;
            }
            i文字表示カウンタ++;
            if(i文字表示カウンタ < I文字表示時間){
                return;
            }
            i文字表示カウンタ = 0;
            string s文 = (string)as文章[i参照行位置];
            // Any line beginning with G is taken whole as a face line in one step, and the rest
            // must parse as an int or int.Parse throws.
            if(s文.StartsWith("G")){
                iイベントＣタイプ = int.Parse(s文.Substring(1));
                i参照行位置++;
                return;
            }
            // One character is taken per step; an empty line has no index 0 and throws here.
            char c文字 = s文[i参照文字位置];
            i参照文字位置++;
            // The position moves on before the character is acted on, so after an E that ends a
            // line it already points past that line.
            if(i参照文字位置 >= s文.Length){
                i参照行位置++;
                i参照文字位置 = 0;
            }
            switch(c文字){
                case 'B':
                bキーウェイトフラグ = true;
                break;
                case 'E':
                bイベント終了フラグ = true;
                break;
                case '@':
                Kaigyou();
                break;
                case 'C':
                for(int i = 0; i < Sテキストバッファ高; i++){
                    sテキストバッファ[i] = string.Empty;
                }
                i描画カーソルＸ = 0;
                i描画カーソルＹ = 0;
                break;
                default:
                sテキストバッファ[i描画カーソルＹ] += c文字;
                i描画カーソルＸ++;
                if(i描画カーソルＸ >= Sテキストバッファ幅){
                    Kaigyou();
                }
                break;
            }
            // Any event other than the start one leads to the clear state.
            if(bイベント終了フラグ == true){
                if(iイベント番号 == Iイベント＿スタート){
                    iゲーム状態 = I状態＿プレイ;
                    bgmＢＧＭ.Play(IＢＧＭ＿ステージ１);
                }
                else{
                    iゲーム状態 = I状態＿ゲームクリア;
                    iクリアカウンタ = 0;
                }
            }
        }
        public static void Play_Act(){
            P_Act();
            Net_Act();
            NetStr_Act();
            SoundGemCheck();
            // ジェム３・４の効果時間
            if(b紐変更フラグ == true){
                i紐変更カウンタ++;
                if(i紐変更カウンタ >= I最大紐変更カウンタ){
                    neネット.SetCoefficient(1.0);
                    b紐変更フラグ = false;
                }
            }
            // 時間
            i時間カウンタ++;
            if(i時間カウンタ >= I最大時間カウンタ){
                i時間カウンタ = 0;
                i時間++;
                if(i時間 >= 60){
                    i時間 = 0;
                    i時間分++;
                }
            }
            // In this order, clearing wins over falling and falling wins over pausing, and only
            // one change happens per frame.
            if(bクリアフラグ == true){
                bgmＢＧＭ.Stop();
                for(int i = 0; i < Iジェム最大数; i++){
                    iジェム取得スコア[i] = iジェム取得数[i] * Iジェムスコア[i];
                    ScoreAdd(iジェム取得スコア[i]);
                }
                // 10分に満たない分の1秒につき100点
                i時間スコア = System.Math.Max(0, (600 * I最大時間カウンタ - ((i時間分 * 60 + i時間) * I最大時間カウンタ + i時間カウンタ)) / I最大時間カウンタ) * 100;
                // The time score above counts whole seconds left under 10 minutes, floored at 0
                // and multiplied by 100. With I最大時間カウンタ at 60, 1:30 and one frame gives (36000 −
                // 5401) / 60 = 509 by truncation, so 50900.
                ScoreAdd(i時間スコア);
                iイベント番号 = Iイベント＿ゲームクリア;
                EventInit();
                iゲーム状態 = I状態＿イベント;
            }
            else if(plプレイヤー.GetY() > Iマップ高 * Iチップサイズ){
                bgmＢＧＭ.Stop();
                iゲーム状態 = I状態＿ゲームオーバー;
                iオーバーカウンタ = 0;
                iカーソル位置 = 0;
            }
            else if((iエッジ入力 & kcキーコンフィグ.iキー[Iキー＿ポーズ]) != 0){
                iゲーム状態 = I状態＿ポーズ;
                iカーソル位置 = 0;
            }
        }
        public static int Pause_Act(){
            CursorAct();
            if((iエッジ入力 & kcキーコンフィグ.iキー[Iキー＿決定]) != 0){
                seＳＥ.FlagOn(IＳＥ＿決定);
                if(iカーソル位置 == 0){
                    iゲーム状態 = I状態＿プレイ;
                }
                else{
                    bgmＢＧＭ.Stop();
                    return 1;
                }
            }
            return I結果＿継続;
        }
        public static int Clear_Act(){
            // Decide is ignored until the counter reaches I最大クリアカウンタ; because of the else, it is
            // first read on the frame after that.
            if(iクリアカウンタ < I最大クリアカウンタ){
                iクリアカウンタ++;
            }
            else if((iエッジ入力 & kcキーコンフィグ.iキー[Iキー＿決定]) != 0){
                seＳＥ.FlagOn(IＳＥ＿決定);
                return 1;
            }
            return I結果＿継続;
        }
        public static int Over_Act(){
            if(iオーバーカウンタ < I最大オーバーカウンタ){
                iオーバーカウンタ++;
                return I結果＿継続;
            }
            CursorAct();
            if((iエッジ入力 & kcキーコンフィグ.iキー[Iキー＿決定]) != 0){
                seＳＥ.FlagOn(IＳＥ＿決定);
                // 0:リトライ、1:タイトルに戻る
                return iカーソル位置 == 0 ? 2 : 1;
            }
            return I結果＿継続;
        }
        // ポーズとゲームオーバーのカーソル（0から1）
        static void CursorAct(){
            // Both menus have two items, so the range is set to 0 to 1 on each call and wraps:
            // down from 1 gives 0, up from 0 gives 1. Down and up in the same frame cancel out but
            // play the sound twice.
            i最大カーソル位置 = 1;
            if((iエッジ入力 & PAD_INPUT_DOWN) != 0){
                iカーソル位置++;
                if(iカーソル位置 > i最大カーソル位置){
                    iカーソル位置 = 0;
                }
                seＳＥ.FlagOn(IＳＥ＿セレクト);
            }
            if((iエッジ入力 & PAD_INPUT_UP) != 0){
                iカーソル位置--;
                if(iカーソル位置 < 0){
                    iカーソル位置 = i最大カーソル位置;
                }
                seＳＥ.FlagOn(IＳＥ＿セレクト);
            }
        }
    }
}
