/*
 * Runs a DxLib window game. Main loads all graphics and sounds, then loops over a title menu that
 * hands control to the action game, the map editor or the key configuration, and exits on error or
 * on the last menu entry. Every screen runs the same frame loop: a busy-wait to about 60 fps, an
 * FPS tally, pad input split into held bits (i入力) and newly pressed bits (iエッジ入力), logic, drawing,
 * then sound playback. The player, net, map array, rope points and score live in static fields, so
 * each Init routine must reset them before its loop starts. Map hits, gem pickup and score are
 * public static helpers that the player and net objects can call.
 */
namespace cast_a_net {
    using System;
    using System.Text;
    using static DxLibDLL.DX;

    using System.Collections;

    partial class GAME{
        // ゲーム全体に渡る定数の定義
        public const int Iウインドウ幅  = 800;
        public const int Iウインドウ高  = 600;
        public const int I枠ベースＸ　　= 000;
        public const int I枠ベースＹ　　= 000;
        public const int I画面幅　　　　= 800;
        /// <summary>
        /// 576 is 18 rows of 32-pixel chips (I表示マップ高 × Iチップサイズ), which leaves the bottom 24 pixels
        /// of the 600-pixel window for NowLoading's text at y = 580.
        /// </summary>
        public const int I画面高　　　　= 576;
        public const int Iチップサイズ　= 32;
        public const int Iマップ幅　　　= 27;
        public const int Iマップ高　　　= 180;
        public const int I表示マップ高　= 18;
        /// <summary>
        /// (800 - 32 × 27) / 2 = (800 - 864) / 2 = -32, so the 864-pixel-wide map starts 32 pixels
        /// left of the screen edge and overhangs both sides by one chip.
        /// </summary>
        public const int IマップベースＸ= (I画面幅 - Iチップサイズ * Iマップ幅)/2;
        /// <summary>
        /// 32 - 8 = 24, so map row 0 is drawn 24 pixels below the top of the window, under the
        /// screen_top.png strip.
        /// </summary>
        public const int IマップベースＹ= Iチップサイズ - 8;
        public const int I窓ベースＸ　　= 150;
        public const int I窓ベースＹ　　= 200;
        public const double Dマップ固定基準Ｙ = -5152.0;
        public const int Iブロック最大数= 8;
        public const int Iブロックオフセット = -6;
        public const int Iジェム最大数  = 5;
        public const int Iジェム桁数　　= 2;
        public const int IＰＣサイズ　　= 64;
        public const int IＰＣＨサイズ　= IＰＣサイズ / 2;
        public const int IＰ実サイズＸ　= 30;
        /// <summary>
        /// 32 × 2 - 4 = 60 pixels of player hit height; the half height on the next lines works out
        /// to 32 - 2 = 30, which SoundGemCheck uses as its vertical sampling step.
        /// </summary>
        public const int IＰ実サイズＹ　= IＰＣＨサイズ * 2 - 4;
        public const int IＰ実ＨサイズＸ= IＰ実サイズＸ / 2;
        public const int IＰ実ＨサイズＹ= IＰＣＨサイズ - 2;
        public const int IＰ実半径　　　= 30;
        public const double DＰ移動加速度 = 0.1;
        public const double DＰジャンプ力 = 7.5;
        public static double DＰ重力加速度 = 0.2;
        public const double DＰ最高速度Ｘ = 12;
        public const double DＰ最高速度Ｙ = 32;
        public const double DＰ強制減速係数= 4;
        public const double DＰ自然減速係数= 3;
        public const int I最大走カウンタ= 20;
        public const double DＰ引寄速度 = 12;
        public const int IＮＣサイズ　　= 16;
        public const int IＮＣＨサイズ　= IＮＣサイズ / 2;
        public const int IＮ実サイズＸ　= 16;
        public const int IＮ実サイズＹ　= 16;
        public const int IＮ実ＨサイズＸ= IＮ実サイズＸ / 2;
        public const int IＮ実ＨサイズＹ= IＮ実サイズＹ / 2;
        public const int IＮ実半径　　　= 8;
        /// <summary>
        /// Net states. The title screen and the renderers draw the rope only when the net is not in
        /// the 保持 state (0).
        /// </summary>
        public const int IＮ状態＿保持　= 0;
        public const int IＮ状態＿投擲　= 1;
        public const int IＮ状態＿引寄　= 2;
        public const int IＮ状態＿接着　= 3;
        public const double DＮ投擲速度 = 10;
        public const double DＮ引寄速度 = 12;
        public const int IＮ紐数　　　　= 5;
        public const int IＮ紐長　　　　= 192;
        public static double DＮ重力加速度 = 0.2;
        /// <summary>
        /// Rope-size cycle length in frames. On the title screen the counter runs to twice this
        /// (1200 frames, 20 seconds at 60 fps) before it wraps.
        /// </summary>
        const int I最大紐変更カウンタ　 = 600;
        public const double DＮ増加係数 = 1.3;
        public const double DＮ減少係数 = 0.7;
        const int Iマップモード数　　　 = 2;
        const int Iスコア桁数　　　　　 = 8;
        const int I撃破桁数　　　　　　 = 4;
        const int Iキャプチャ桁数　　　 = 4;
        const int I分桁数　　　　　　　 = 2;
        const int I秒桁数　　　　　　　 = 2;
        const int I秒以下桁数　　　　　 = 2;
        public const int I最大時間カウンタ= 60;
        const int I最大オーバーカウンタ = 60;
        /// <summary>
        /// 60 × (5 + 3) = 480 frames. The clear screen reveals one row per 60 frames and shows its
        /// prompt once this count is reached.
        /// </summary>
        const int I最大クリアカウンタ   = I最大時間カウンタ * (Iジェム最大数 + 3);
        const int Sテキストバッファ幅　 = 25;
        const int Sテキストバッファ高　 = 5;
        const int I文字表示時間　　　　 = 3;
        const int I点滅時間　　　　　　 = 10;
        const int Iフォントサイズ　　　 = 16;
        const int I数値画像幅　　　　　 = 10;
        const int I数値画像高　　　　　 = 15;
        public const int IＢＧＭＳＨ最大数 = 2;
        public const int IＢＧＭ＿ステージ１ = 0;
        public const int IＳＥＳＨ最大数　= 10;
        public const int IＳＥ＿セレクト　= 0;
        public const int IＳＥ＿決定　　　= 1;
        public const int IＳＥ＿衝突　　　= 2;
        public const int IＳＥ＿ジェム１　= 3;
        public const int IＳＥ＿ジェム２　= 4;
        public const int IＳＥ＿ジェム３　= 5;
        public const int IＳＥ＿ジェム４　= 6;
        public const int IＳＥ＿ジェム５　= 7;
        public const int IＳＥ＿接着　　　= 8;
        public const int IＳＥ＿反射　　　= 9;
        public const int IＧＨ汎＿タイトル= 0;
        public const int IＧＨ汎＿イベント窓=1;
        public const int IＧＨ汎＿画面上部 = 2;
        public const int IＧＨ汎＿結果窓　 = 3;
        public const int IＧＨ汎＿カーソル = 4;
        public const int IＧＨ背＿月と地球= 0;
        public const int IＧＨ表情＿笑顔  = 0;
        public const int IＧＨ表情＿得意  = 1;
        public const int IＧＨ表情＿動揺  = 2;
        /// <summary>
        /// Block codes are the values stored in iマップデータ and also index iブロックＧＨ. Gem codes 3 to 7
        /// equal the gem index (0 to 4) plus 3, which the clear screen uses as IＢＬ＿ジェム１ + i.
        /// </summary>
        public const int IＢＬ＿空　　　　 = 0;
        public const int IＢＬ＿壁１　　　 = 1;
        public const int IＢＬ＿壁２　　　 = 2;
        public const int IＢＬ＿ジェム１   = 3;
        public const int IＢＬ＿ジェム２   = 4;
        public const int IＢＬ＿ジェム３   = 5;
        public const int IＢＬ＿ジェム４   = 6;
        public const int IＢＬ＿ジェム５   = 7;
        public const int Iジェム１        = 0;
        public const int Iジェム２        = 1;
        public const int Iジェム３        = 2;
        public const int Iジェム４        = 3;
        public const int Iジェム５        = 4;
        /// <summary>
        /// Indexed by the Iジェム constants 0 to 4, in the same order as iジェム取得数.
        /// </summary>
        public static int[] Iジェムスコア = {1000,2000,1800,1400,5000};
        const int Iイベント＿スタート = 0;
        const int Iイベント＿ゲームクリア = 80;//80は全てのセリフ数以上なら割り当てて良い。
        const int I状態＿イベント       = 1;
        const int I状態＿プレイ         = 2;
        const int I状態＿ポーズ         = 3;
        const int I状態＿ゲームクリア   = 4;
        const int I状態＿ゲームオーバー = 9;
        /// <summary>
        /// Indices into kcキーコンフィグ.iキー. Each entry is a bit mask that is ANDed with the
        /// GetJoypadInputState value.
        /// </summary>
        public const int Iキー＿決定　　　　   = 0;
        public const int Iキー＿ジャンプ　     = 1;
        public const int Iキー＿ふわふわ       = 2;
        public const int Iキー＿ネット投擲　  = 3;
        public const int Iキー＿ネット引寄　  = 4;
        public const int Iキー＿ネット引寄２　= 5;
        public const int Iキー＿ページアップ　= 6;
        public const int Iキー＿ページダウン　= 7;
        public const int Iキー＿ポーズ　　　　= 8;
        public const int IＭＥ状態＿メイン　 = 1;
        public const int IＭＥ状態＿ＢＬ選択 = 2;
        public const int IＭＥ状態＿メニュー = 9;
        public const int I入力時間　　　　= 10;
        /// <summary>
        /// About 16.67 ms. The frame loops busy-wait until this much time has passed since the
        /// previous frame's timestamp.
        /// </summary>
        public const double D１フレーム時間 = 1000.0 / 60.0;
        public const string S画像フォルダ　= @"graphic\";
        public const string S音フォルダ　 = @"sound\";
        public const string Sデータフォルダ　 = @"data\";
        public const bool  　Bデバッグモード　 = false;
        /// <summary>
        /// Single shared instances used by every screen. Main relies on GAMELoad filling their
        /// resources before any loop runs.
        /// </summary>
        public static KEYCONFIG kcキーコンフィグ = new KEYCONFIG();
        public static BGM bgmＢＧＭ = new BGM();
        public static SE  seＳＥ   = new SE();
        public static MAPEDIT meマップエディタ = new MAPEDIT();
        public static int[] i汎用ＧＨ = new int[10];
        public static int[] i背景ＧＨ = new int[10];
        public static int[] iブロックＧＨ = new int[8];
        public static int[] iプレイヤーＧＨ = new int[ 6 ];
        static int[] iＰ表情ＧＨ = new int[ 3 ];
        public static int[] iネットＧＨ = new int[ 3 ];
        static int i数字一括ＧＨ = 0;
        static int[] i数字ＧＨ = new int[10];
        /// <summary>
        /// Indexed [row, column], with 180 rows and 27 columns. Row 0 is the top of the level and
        /// the player starts near row 179.
        /// </summary>
        public static int[,] iマップデータ = new int[Iマップ高 ,Iマップ幅];
        public static PLAYER plプレイヤー = new PLAYER();
        public static NET neネット = new NET();
        /// <summary>
        /// A single rope sprite position in map coordinates, relative to IマップベースＸ and IマップベースＹ.
        /// </summary>
        public struct NETSTRING{
            public int iＸ;
            public int iＹ;
        };
        /// <summary>
        /// Five intermediate rope points. NetStr_Act places them evenly on the line from the player
        /// to the net.
        /// </summary>
        public static NETSTRING[] ns紐 = new NETSTRING[Iジェム最大数];
        static double d紐角度 = 0;
        static bool   b紐変更フラグ = false;
        static int   i紐変更カウンタ = 0;
        static string[] Iマップモード名 = {"通常","ユーザー"};
        static int  iマップモード = 0;
        static int i上下フラグ = 0;
        static int i左右フラグ = 0;
        static bool bジャンプフラグ = false;
        static bool bふわふわフラグ = false;
        /// <summary>
        /// Vertical scroll offset added to every map-space y when drawing. TitleMain and ActInit
        /// reset it to 0.
        /// </summary>
        public static double dマップ基準Ｙ = 0;
        static int[] iジェム取得数 = new int[Iジェム最大数];
        static int[] iジェム取得スコア = new int[Iジェム最大数];
        static int iイベント番号 = 0;
        static bool bイベント終了フラグ = false;
        static ArrayList as文章 = new ArrayList();
        static string[] sテキストバッファ = new string[Sテキストバッファ高];
        static int iイベントキャラ = 0; // 0:ガルベ、1:ライバル
        static int iイベントＣタイプ=0;
        static bool bキーウェイトフラグ = false;
        static int i文字表示カウンタ = 0;
        static int i点滅カウンタ = 0;
        static bool i点滅スイッチ = false;
        static int i描画カーソルＸ = 0;
        static int i描画カーソルＹ = 0;
        static int i参照行位置 = 0;
        static int i参照文字位置 = 0;
        static int iスコア = 0;
        static int iハイスコア = 0;
        static int i時間分 = 0;
        static int i時間 = 0;
        public static int i時間カウンタ = 0;
        public static int i時間スコア = 0;
        static int iゲーム状態 = 0;
        static int i入力 = 0; // 入力状態（各ビットに０か１）
        static int iエッジ入力 = 0; // エッジ入力信号（各ビットに０か１）
        static int iオーバーカウンタ = 0;
        public static bool bクリアフラグ = false;
        static int iクリアカウンタ = 0;
        static int iカーソル位置 = 0;
        static int i最大カーソル位置 = 0;
        static int iＦＰＳ = 0;
        static int iＦＰＳカウンタ = 0;
        static int iＦＰＳ計測時刻 = 0;
        static int i現在時刻 = 0;
        /// <summary>
        /// The nested loops end the program on three cases: a -1 from any mode, the title returning
        /// -1 (Escape or window close), or the title returning 3 (終了), since only 0 to 2 have
        /// branches.
        /// </summary>
        static void Main(string[] args){
            const int ETC_GAME = 0;
            const int ETC_MAPEDIT = 1;
            const int ETC_KEYCONFIG = 2;
            const int ACT_ERROR = -1;
            const int ACT_MAIN  = 0;
            const int ACT_CLEAR = 1;
            const int ACT_OVER  = 2;
            bool bエラーフラグ = false;
            int iゲームモード = 0;
            int iアクション結果 = 0;
            int iキーコンフィグ結果 = 0;
            int iマップエディタ結果 = 0;

            SetMainWindowText("Cast A Net");
            ChangeWindowMode(TRUE);
            SetGraphMode(GAME.Iウインドウ幅,GAME.Iウインドウ高,16);

            if(DxLib_Init() == -1){
                return;
            }
            else{
                SetDrawScreen(DX_SCREEN_BACK);
                SetWaitVSyncFlag(FALSE);
                ChangeFont("ＭＳ ゴシック");
                SetFontSize(GAME.Iフォントサイズ);
                SetUseDXArchiveFlag(TRUE);
                SetDXArchiveExtension("dat");
                if(GAMELoad() == -1){
                    DxLib_End();
                }
                else if(KeyConfigInit() == -1){
                    DxLib_End();
                }
                else{
                    // ﾊｲｽｺｱ初期化処理
                    iハイスコア = 0;
                    // Each pass shows the loading text, rebuilds the title state and runs one
                    // title session, so every mode returns here unless it reports an error.
                    while(true){
                        NowLoading();
                        TitleInit();
                        iゲームモード = TitleMain();
                        if(iゲームモード == ETC_GAME){
                            // Plays repeat inside this loop. ACT_MAIN and ACT_OVER both fall
                            // through to a new ActInit, which reloads the map and resets the
                            // score, while ACT_CLEAR leaves to the title.
                            while(true){
                                if(ActInit() == -1){
                                    bエラーフラグ = true;
                                    break; // while(true)
                                }
                                iアクション結果 = ActMain();
                                if(iアクション結果 == ACT_ERROR){
                                    bエラーフラグ = true;
                                    break; // while(true)
                                }
                                else if(iアクション結果 == ACT_MAIN){
                                    continue; // while(true)
                                }
                                else if(iアクション結果 == ACT_CLEAR){
                                    break; // while(true)
                                }
                                else if(iアクション結果 == ACT_OVER){
                                }
                            }
                        }
                        else if(iゲームモード == ETC_MAPEDIT){
                            NowLoading();
                            if(meマップエディタ.Init() == -1){
                                bエラーフラグ = true;
                                break; // while(true)
                            }
                            iマップエディタ結果 = meマップエディタ.Main();
                            if(iマップエディタ結果 == -1){
                                bエラーフラグ = true;
                                break; // while(true)
                            }
                        }
                        else if(iゲームモード == ETC_KEYCONFIG){
                            NowLoading();
                            iキーコンフィグ結果 = KeyConfigMain();
                            if(iキーコンフィグ結果 == -1){
                                bエラーフラグ = true;
                                break; // while(true)
                            }
                        }
                        else{
                            break; // while(true)
                        }
                        if(bエラーフラグ == true){
                            break; // while(true)
                        }
                    }
                    DxLib_End();
                }
            }
        }
        /// <summary>
        /// Fills the handle arrays from the graphic folder. Slot 0 of iブロックＧＨ stays 0 because empty
        /// chips are never drawn. The method returns 0 once every assignment is done.
        /// </summary>
        static int GAMELoad(){ // 画像・音のロード
            NowLoading();
            bgmＢＧＭ.Load();
            seＳＥ.Load();
            i汎用ＧＨ[IＧＨ汎＿タイトル] = LoadGraph(S画像フォルダ + "title.png");
            i汎用ＧＨ[IＧＨ汎＿イベント窓] = LoadGraph(S画像フォルダ + "window.png");
            i汎用ＧＨ[IＧＨ汎＿画面上部] = LoadGraph(S画像フォルダ + "screen_top.png");
            i汎用ＧＨ[IＧＨ汎＿結果窓] = LoadGraph(S画像フォルダ + "result.png");
            i汎用ＧＨ[IＧＨ汎＿カーソル] = LoadGraph(S画像フォルダ + "cursor.png");
            i背景ＧＨ[IＧＨ背＿月と地球] = LoadGraph(S画像フォルダ + "bg_moon.jpg");
            iブロックＧＨ[IＢＬ＿空] = 0;
            iブロックＧＨ[IＢＬ＿壁１] = LoadGraph(S画像フォルダ + "block1.png");
            iブロックＧＨ[IＢＬ＿壁２] = LoadGraph(S画像フォルダ + "block2.png");
            iブロックＧＨ[IＢＬ＿ジェム１] = LoadGraph(S画像フォルダ + "SoundGem1.png");
            iブロックＧＨ[IＢＬ＿ジェム２] = LoadGraph(S画像フォルダ + "SoundGem2.png");
            iブロックＧＨ[IＢＬ＿ジェム３] = LoadGraph(S画像フォルダ + "SoundGem3.png");
            iブロックＧＨ[IＢＬ＿ジェム４] = LoadGraph(S画像フォルダ + "SoundGem4.png");
            iブロックＧＨ[IＢＬ＿ジェム５] = LoadGraph(S画像フォルダ + "SoundGem5.png");
            iプレイヤーＧＨ[0] = LoadGraph(S画像フォルダ + "player_stay.png");
            iプレイヤーＧＨ[1] = LoadGraph(S画像フォルダ + "player_run1.png");
            iプレイヤーＧＨ[2] = LoadGraph(S画像フォルダ + "player_run2.png");
            iプレイヤーＧＨ[3] = LoadGraph(S画像フォルダ + "player_jump.png");
            iプレイヤーＧＨ[4] = LoadGraph(S画像フォルダ + "player_fall.png");
            iプレイヤーＧＨ[5] = LoadGraph(S画像フォルダ + "player_liedown.png");
            iＰ表情ＧＨ[IＧＨ表情＿笑顔] = LoadGraph(S画像フォルダ + "pface_nikkori.png");
            iＰ表情ＧＨ[IＧＨ表情＿得意] = LoadGraph(S画像フォルダ + "pface_ehhen.png");
            iＰ表情ＧＨ[IＧＨ表情＿動揺] = LoadGraph(S画像フォルダ + "pface_awaawa.png");
            iネットＧＨ[0] = LoadGraph(S画像フォルダ + "net.png");
            iネットＧＨ[1] = LoadGraph(S画像フォルダ + "netstring.png");
            i数字一括ＧＨ = LoadGraph(S画像フォルダ + "number.png");
            // number.png is a strip of ten 10×15 digit glyphs. Digit i is cut out at x = i × 10,
            // so i数字ＧＨ[d] draws digit d.
            for(int i = 0; i < 10; i++){
                i数字ＧＨ[i] = DerivationGraph(i*I数値画像幅, 0, I数値画像幅, I数値画像高, i数字一括ＧＨ);
            }
            return 0;
        }
        /// <summary>
        /// Shows the loading text in the 24-pixel strip below the play area, then blocks for one
        /// second.
        /// </summary>
        static void NowLoading(){ // NOW LOADING...
            ClearDrawScreen();
            DrawString(550, I画面高 + 4, "ＮＯＷ　ＬＯＡＤＩＮＧ．．．", GetColor(255, 255, 255));
            ScreenFlip();
            WaitTimer(1000);
        }
        /// <summary>
        /// Clears the map so the title shows no blocks, and places the player at (210, 260).
        /// </summary>
        static void TitleInit(){
            int i = 0;
            // マップデータ初期化
            for(i = 0; i < Iマップ高; i++){
                for(int j = 0; j < Iマップ幅; j++){
                    iマップデータ[i,j] = IＢＬ＿空;
                }
            }
            // プレイヤー初期化
            plプレイヤー.Init(210, 260);
            // ネット初期化
            neネット.Init();
            for(i = 0; i < Iジェム最大数; i++){
                ns紐[i].iＸ = 0;
                ns紐[i].iＹ = 0;
            }
            d紐角度 = 0.0;
            b紐変更フラグ = false;
            i紐変更カウンタ = 0;
            // The net is cast and then forced into the 接着 state, so on the title it stays attached
            // and NetStr_Act keeps drawing the rope to it.
            plプレイヤー.Cast(0, 0);
            neネット.SetState(IＮ状態＿接着);
        }
        /// <summary>
        /// Returns the chosen menu index (0 to 3) on the frame the decision key is pressed, or -1
        /// if the window closes or Escape is held.
        /// </summary>
        static int TitleMain(){
            bool bフェードOut = false;
            int iメニュー = 0;
            i最大カーソル位置 = 3;
            iカーソル位置 = 0;
            i現在時刻 = GetNowCount();
            while(ProcessMessage() == 0 && CheckHitKey(KEY_INPUT_ESCAPE) == 0){
                // Spins until one frame time has passed since i現在時刻, which is what limits the loop
                // to about 60 iterations per second.
                while(GetNowCount() - i現在時刻 < D１フレーム時間){
                }
                i現在時刻 = GetNowCount();
                // Once per second, the frames counted since the last tally are copied into iＦＰＳ
                // and the count restarts.
                if(i現在時刻 - iＦＰＳ計測時刻 >= 1000){
                    iＦＰＳ = iＦＰＳカウンタ;
                    iＦＰＳカウンタ = 0;
                    iＦＰＳ計測時刻 = i現在時刻;
                }
                int i一時保存 = GetJoypadInputState(DX_INPUT_KEY_PAD1);
                // Keeps only the bits that were off last frame, so a held key acts once. Example:
                // previous 0b0101, current 0b0111, edge 0b0010.
                iエッジ入力 = i一時保存 & (~i入力);
                i入力 = i一時保存;
                // キー入力処理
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
                if((iエッジ入力 & PAD_INPUT_LEFT) != 0){
                    iマップモード--;
                    // Left and right cycle through the two map modes, wrapping at both ends.
                    // ActInit reads this value to pick the map source.
                    if(iマップモード < 0){
                        iマップモード = Iマップモード数 - 1;
                    }
                    seＳＥ.FlagOn(IＳＥ＿セレクト);
                }
                if((iエッジ入力 & PAD_INPUT_RIGHT) != 0){
                    iマップモード++;
                    if(iマップモード > Iマップモード数 - 1){
                        iマップモード = 0;
                    }
                    seＳＥ.FlagOn(IＳＥ＿セレクト);
                }
                // 決定ボタンの入力
                if((iエッジ入力 & kcキーコンフィグ.iキー[Iキー＿決定]) != 0){
                    seＳＥ.FlagOn(IＳＥ＿決定);
                    iメニュー = iカーソル位置;
                    bフェードOut = true;
                }
                // 描画
                plプレイヤー.Move(0, false, false);
                // Forces the scroll to zero so the rope and sprites use unscrolled coordinates.
                dマップ基準Ｙ = 0.0;
                NetStr_Act();
                // Drives a two-phase demo: the coefficient becomes 1.3 at frame 300, 1.0 at 600
                // and 0.7 at 900, then at 1200 it goes back to 1.0 and the counter restarts.
                i紐変更カウンタ++;
                if(i紐変更カウンタ == I最大紐変更カウンタ/2){
                    neネット.SetCoefficient(DＮ増加係数);
                }
                else if(i紐変更カウンタ == I最大紐変更カウンタ)  {
                    neネット.SetCoefficient(1.0);
                }
                else if(i紐変更カウンタ == I最大紐変更カウンタ/2 + I最大紐変更カウンタ){
                    neネット.SetCoefficient(DＮ減少係数);
                }
                else if(i紐変更カウンタ >= I最大紐変更カウンタ*2){
                    neネット.SetCoefficient(1.0);
                    i紐変更カウンタ = 0;
                }
                DrawTitleScreen();
                seＳＥ.Play();
                iＦＰＳカウンタ++;
                if(bフェードOut == true){
                    return iメニュー;
                }
            }
            return -1;
        }
        static void DrawTitleScreen(){
            ClearDrawScreen();
            DrawGraph(100,20,i汎用ＧＨ[IＧＨ汎＿タイトル], FALSE);
            DrawString(320, 390, "マップ：" + Iマップモード名[iマップモード], GetColor(255, 255, 255));
            DrawString(320, 430, "ゲームスタート", GetColor(255, 255, 255));
            DrawString(320, 460, "マップエディタ", GetColor(255, 255, 255));
            DrawString(320, 490, "キーコンフィグ", GetColor(255, 255, 255));
            DrawString(320, 520, "終了", GetColor(255, 255, 255));
            // Menu rows sit at y = 430, 460, 490 and 520, so 430 + 30 × cursor lines the arrow up
            // with the row whose index matches Main's mode constants.
            DrawString(290, 430 + 30 * iカーソル位置, "⇒", GetColor(255, 255, 255));
            plプレイヤー.Draw();
            neネット.Draw();
            // The five rope sprites are drawn rotated by d紐角度 radians, at positions computed
            // earlier by NetStr_Act.
            if(neネット.GetState() != IＮ状態＿保持){
                for(int i = 0; i < Iジェム最大数; i++){
                    DrawRotaGraph(IマップベースＸ + ns紐[i].iＸ, IマップベースＹ + ns紐[i].iＹ + (int)dマップ基準Ｙ, 1.0, d紐角度, iネットＧＨ[1], TRUE, FALSE);
                }
            }
            ScreenFlip();
        }
        static int KeyConfigInit(){
            if(kcキーコンフィグ.init() == -1){
                return -1;
            }
            return 0;
        }
        /// <summary>
        /// Cursor rows 0 to N-1 are the N configurable keys, row N resets them and row N+1 saves
        /// and leaves. Returns 0, or -1 if saving fails or the window closes or Escape is held, and
        /// Main treats -1 as an error.
        /// </summary>
        static int KeyConfigMain(){
            bool bフェードOut = false;
            int iメニュー = 0;
            // The maximum index is N+1 because the two command rows follow the N key rows.
            i最大カーソル位置 = kcキーコンフィグ.GetValidKeyNum()+1;
            iカーソル位置 = 0;
            i現在時刻 = GetNowCount();
            while(ProcessMessage() == 0 && CheckHitKey(KEY_INPUT_ESCAPE) == 0){
                while(GetNowCount() - i現在時刻 < D１フレーム時間){
                }
                i現在時刻 = GetNowCount();
                if(i現在時刻 - iＦＰＳ計測時刻 >= 1000){
                    iＦＰＳ = iＦＰＳカウンタ;
                    iＦＰＳカウンタ = 0;
                    iＦＰＳ計測時刻 = i現在時刻;
                }
                int i一時保存 = GetJoypadInputState(DX_INPUT_KEY_PAD1);
                iエッジ入力 = i一時保存 & (~i入力);
                i入力 = i一時保存;
                // キー入力処理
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
                if(iカーソル位置 < kcキーコンフィグ.GetValidKeyNum()){
                    if(iエッジ入力 != 0){//1ループで、iエッジ入力の値は1回しか変化しない
                        // Any newly pressed bits on a key row are passed to Set for that row. The
                        // decision sound plays only when Set does not return -1.
                        if(kcキーコンフィグ.Set(iカーソル位置,iエッジ入力) != -1){
                            seＳＥ.FlagOn(IＳＥ＿決定);
                        }
                    }
                }
                else{
                    if((iエッジ入力 & kcキーコンフィグ.iキー[Iキー＿決定]) != 0){
                        seＳＥ.FlagOn(IＳＥ＿決定);
                        if(iカーソル位置 == kcキーコンフィグ.GetValidKeyNum()){
                            kcキーコンフィグ.Reset();
                        }
                        else if(iカーソル位置 == kcキーコンフィグ.GetValidKeyNum() + 1){
                            // A failed save still leaves the screen, but the -1 it returns makes
                            // Main end the program.
                            if(kcキーコンフィグ.SaveKeyConfigData() == -1){
                                iメニュー = -1;
                            }
                            bフェードOut = true;
                        }
                    }
                }
                // 描画
                DrawKeyConfigInit();
                seＳＥ.Play();
                iＦＰＳカウンタ++;
                if(bフェードOut == true){
                    return iメニュー;
                }
            }
            return -1;
        }
        /// <summary>
        /// Key rows are drawn at y = 170 + 30 × i, with the two command rows directly after them,
        /// so the arrow at 170 + 30 × cursor always points at its row.
        /// </summary>
        static void DrawKeyConfigInit(){
            ClearDrawScreen();
            DrawString(330, 100, "キーコンフィグ", GetColor(255, 255, 255));
            for(int i = 0; i < kcキーコンフィグ.GetValidKeyNum(); i++){
                DrawString(300, 170 + 30 * i, kcキーコンフィグ.GetButtonName(i), GetColor(255, 255, 255));
                DrawString(500, 170 + 30 * i, kcキーコンフィグ.GetButtonNo(i).ToString(), GetColor(255, 255, 255));
            }
            DrawString(300, 170 + 30 * kcキーコンフィグ.GetValidKeyNum(), "初期状態に戻す", GetColor(255, 255, 255));
            DrawString(300, 170 + 30 * (kcキーコンフィグ.GetValidKeyNum() + 1), "戻る", GetColor(255, 255, 255));
            DrawString(270, 170 + 30 * iカーソル位置, "⇒", GetColor(255, 255, 255));
            ScreenFlip();
        }
        /// <summary>
        /// Loads the map for the selected mode, resets the player, net, gem tallies, rope, timers
        /// and score, then starts the opening event. Returns -1 if the map cannot be read.
        /// </summary>
        static int ActInit(){ // アクションの初期化処理。
            int i = 0;
            if(iマップモード == 0){
                if(ReadMapData() == -1){ // マップ読み込み処理
                    return -1;
                }
            }
            else{
                if(meマップエディタ.ReadData() == -1){ // マップ読み込み処理
                    return -1;
                }
                // User maps are copied cell by cell from the editor's array, so edits made during
                // play do not touch the editor's copy.
                for(i = 0; i < Iマップ高; i++){
                    for(int j = 0; j < Iマップ幅; j++){
                        iマップデータ[i,j] = meマップエディタ.iマップデータ[i,j];
                    }
                }
            }
            dマップ基準Ｙ = 0.0;
            // 180 × 32 - 96 = 5664, which places the player near the bottom of the 5760-pixel-tall
            // map.
            plプレイヤー.Init(80, Iマップ高 * Iチップサイズ - 96);
            neネット.Init();
            for(i = 0; i < Iジェム最大数; i++){
                iジェム取得数[i] = 0;
                iジェム取得スコア[i] = 0;
            }
            for(i = 0; i < Iジェム最大数; i++){
                ns紐[i].iＸ = 0;
                ns紐[i].iＹ = 0;
            }
            d紐角度 = 0.0;
            b紐変更フラグ = false;
            i紐変更カウンタ = 0;
            i時間分 = 0;
            i時間 = 0;
            i時間カウンタ = 0;
            i時間スコア = 0;
            bクリアフラグ = false;
            // イベント初期化
            iイベント番号 = Iイベント＿スタート;
            // EventInit chooses its script from iイベント番号, so the event number has to be set before
            // this call.
            EventInit();
            iゲーム状態 = I状態＿イベント;
            // スコア初期化
            iスコア = 0;
            return 0;
        }
        /// <summary>
        /// Resets the text cursor, the read positions and the five-line buffer, then fills as文章
        /// with the script for the current event number. An unknown event number leaves the script
        /// empty.
        /// </summary>
        static void EventInit(){
            bイベント終了フラグ = false;
            bキーウェイトフラグ = false;
            i描画カーソルＸ = 0;
            i描画カーソルＹ = 0;
            i参照行位置 = 0;
            i参照文字位置 = 0;
            i文字表示カウンタ = 0;
            as文章.Clear();
            if(iイベント番号 == Iイベント＿スタート){
                // Entries of the form "G" followed by an expression index switch the face. Each is
                // followed by a text line that carries its own marker letters.
                as文章.Add("G"+IＧＨ表情＿笑顔);
                as文章.Add("ここが伝説のサウンドジェムが眠るといわれる月の遺跡ですか……B");
                as文章.Add("G"+IＧＨ表情＿動揺);
                as文章.Add("@しかし、遺跡にしては見慣れない材質ですねB");
                as文章.Add("G"+IＧＨ表情＿得意);
                as文章.Add("C青いブロックはネットがくっつかないみたいなので、気を付けないといけませんねB");
                as文章.Add("G"+IＧＨ表情＿笑顔);
                as文章.Add("Cそれでは、探しに行きましょうBE");
            }
            else if(iイベント番号 == Iイベント＿ゲームクリア){
                as文章.Add("G"+IＧＨ表情＿得意);
                as文章.Add("やりました、伝説のサウンドジェムを手に入れました！！B");
                as文章.Add("G"+IＧＨ表情＿笑顔);
                as文章.Add("@うふふ……、ありがとうございますBE");
            }
            for(int i = 0; i < Sテキストバッファ高; i++){
                sテキストバッファ[i] = string.Empty;
            }
            iイベントキャラ = 0;
            iイベントＣタイプ = IＧＨ表情＿笑顔;
        }
        /// <summary>
        /// Samples six points on the player's body: x ± 15 (30 / 2 with integer division) at y -
        /// 30, y and y + 30. Any gem chip under a point is collected.
        /// </summary>
        public static void SoundGemCheck(){
            double dＸ = 0.0;
            double dＹ = 0.0;
            dＸ = plプレイヤー.GetX();
            dＹ = plプレイヤー.GetY();
            GetSoundGem(dＸ - IＰ実半径 / 2, dＹ - IＰ実ＨサイズＹ);
            GetSoundGem(dＸ + IＰ実半径 / 2, dＹ - IＰ実ＨサイズＹ);
            GetSoundGem(dＸ - IＰ実半径 / 2, dＹ);
            GetSoundGem(dＸ + IＰ実半径 / 2, dＹ);
            GetSoundGem(dＸ - IＰ実半径 / 2, dＹ + IＰ実ＨサイズＹ);
            GetSoundGem(dＸ + IＰ実半径 / 2, dＹ + IＰ実ＨサイズＹ);
        }
        /// <summary>
        /// Reads held buttons, not edges, so moving, casting and pulling repeat every frame while a
        /// button is down. Pressing both directions on an axis cancels to 0.
        /// </summary>
        public static void P_Act(){
            i上下フラグ = 0;
            i左右フラグ = 0;
            bジャンプフラグ = false;
            bふわふわフラグ = false;
            // キー入力処理
            if((i入力 & PAD_INPUT_UP) != 0){
                i上下フラグ--;
            }
            if((i入力 & PAD_INPUT_DOWN) != 0){
                i上下フラグ++;
            }
            if((i入力 & PAD_INPUT_LEFT) != 0){
                i左右フラグ--;
            }
            if((i入力 & PAD_INPUT_RIGHT) != 0){
                i左右フラグ++;
            }
            if((i入力 & kcキーコンフィグ.iキー[Iキー＿ジャンプ]) != 0){
                bジャンプフラグ = true;
            }
            if((i入力 & kcキーコンフィグ.iキー[Iキー＿ふわふわ]) != 0){
                bふわふわフラグ = true;
            }
            // Movement is applied before the net actions, so Cast and Pull see the direction flags
            // from this same frame.
            plプレイヤー.Move(i左右フラグ, bジャンプフラグ, bふわふわフラグ);
            if((i入力 & kcキーコンフィグ.iキー[Iキー＿ネット投擲]) != 0){
                plプレイヤー.Cast(i上下フラグ, i左右フラグ);
            }
            if((i入力 & kcキーコンフィグ.iキー[Iキー＿ネット引寄]) != 0){
                plプレイヤー.Pull(i上下フラグ, i左右フラグ, false);
            }
            if((i入力 & kcキーコンフィグ.iキー[Iキー＿ネット引寄２]) != 0){
                plプレイヤー.Pull(i上下フラグ, i左右フラグ, true);
            }
        }
        public static void Net_Act(){
            neネット.Move();
        }
        /// <summary>
        /// Puts rope point i at (i+1)/6 of the way from the player to the net. Example: player
        /// (0,0) and net (60,120) give points (10,20), (20,40) up to (50,100). While the net is
        /// held, the old points are kept.
        /// </summary>
        public static void NetStr_Act(){
            double dＸ = 0.0;
            double dＹ = 0.0;
            if(neネット.GetState() != IＮ状態＿保持){
                d紐角度 = System.Math.Atan2((neネット.GetY() - plプレイヤー.GetY()), (neネット.GetX() - plプレイヤー.GetX()));
                dＸ = (neネット.GetX() - plプレイヤー.GetX()) / 6;
                dＹ = (neネット.GetY() - plプレイヤー.GetY()) / 6;
                for(int i = 0; i < Iジェム最大数; i++){
                    ns紐[i].iＸ = (int)(plプレイヤー.GetX() + dＸ*(i+1));
                    ns紐[i].iＹ = (int)(plプレイヤー.GetY() + dＹ*(i+1));
                }
            }
        }
        /// <summary>
        /// Tests only the destination point. On a wall chip it shortens the move so the point stops
        /// 1 pixel outside the chip and returns the side hit: 3 down, 4 up, 1 right, 2 left, and 4
        /// when both moves are zero. Otherwise it returns 0. wiチップ always receives the destination
        /// chip.
        /// </summary>
        public static int MapHitCheck(double wdＸ, double wdＹ, ref double rd移動量Ｘ, ref double rd移動量Ｙ ,out int wiチップ){
            double dＸ = 0.0;
            double dＹ = 0.0;
            double y_min = 0;
            double y_max = 0;
            double x_min = 0;
            double x_max = 0;
            dＸ = wdＸ+ rd移動量Ｘ;
            dＹ = wdＹ + rd移動量Ｙ;
            wiチップ = GetChipParam(dＸ, dＹ);
            // 壁にぶつかったか
            if(wiチップ == IＢＬ＿壁１ || wiチップ == IＢＬ＿壁２){
                // Chip edges come from integer division, so x = 70 gives column 2, with x_min 64
                // and x_max 96.
                x_min = (int)dＸ / Iチップサイズ * (double)Iチップサイズ;
                x_max = ((int)dＸ / Iチップサイズ + 1) * (double)Iチップサイズ;
                y_min = (int)dＹ / Iチップサイズ * (double)Iチップサイズ;
                y_max = ((int)dＹ / Iチップサイズ + 1) * (double)Iチップサイズ;
                // Vertical motion is checked first, so a diagonal move into a wall is corrected
                // only on y. Example: wdＹ 90 with a move of +10 reaches row 3 (96 to 128), and the
                // move becomes 96 - 90 - 1 = 5.
                if(rd移動量Ｙ > 0){ // 下方向に進んでいたとき
                    rd移動量Ｙ = y_min - wdＹ - 1;
                    return 3;
                }
                else if(rd移動量Ｙ < 0){ // 上方向に進んでいたとき
                    rd移動量Ｙ = y_max - wdＹ + 1;
                    return 4;
                }
                else if(rd移動量Ｘ > 0){ // 右方向に進んでいたとき
                    rd移動量Ｘ = x_min - wdＸ - 1;
                    return 1;
                }
                else if(rd移動量Ｘ < 0){ // 左方向に進んでいたとき
                    rd移動量Ｘ = x_max - wdＸ + 1;
                    return 2;
                }
                return 4; 
            }
            return 0; 
        }
        /// <summary>
        /// Coordinates outside the 27×180 grid read as empty, so the map edges block nothing. The
        /// int cast truncates toward zero, so x values between -32 and 0 still map to column 0.
        /// </summary>
        public static int GetChipParam(double wdＸ, double wdＹ){
            int iＣｘ = 0;
            int iＣｙ = 0;
            iＣｘ = (int)wdＸ / Iチップサイズ;
            iＣｙ = (int)wdＹ / Iチップサイズ;
            if(iＣｘ < 0 || iＣｘ >= Iマップ幅 || iＣｙ < 0 || iＣｙ >= Iマップ高 ){
                return IＢＬ＿空;
            }
            return iマップデータ[iＣｙ,iＣｘ];
        }
        /// <summary>
        /// Clears the gem chip at the point and counts it. Gem 3 sets the net coefficient to 0.7
        /// and gem 4 sets it to 1.3, and both raise the rope-change flag and restart its counter.
        /// Gem 5 sets the clear flag.
        /// </summary>
        static void GetSoundGem(double wdＸ, double wdＹ){
            int iＣｘ = 0;
            int iＣｙ = 0;
            iＣｘ = (int)wdＸ / Iチップサイズ;
            iＣｙ = (int)wdＹ / Iチップサイズ;
            if(iＣｘ < 0 || iＣｘ >= Iマップ幅 || iＣｙ < 0 || iＣｙ >= Iマップ高 ){
                return;
            }
            switch(iマップデータ[iＣｙ,iＣｘ]){
                case IＢＬ＿ジェム１:
                iマップデータ[iＣｙ,iＣｘ] = IＢＬ＿空;
                iジェム取得数[0]++;
                seＳＥ.FlagOn(IＳＥ＿ジェム１);
                break;
                case IＢＬ＿ジェム２:
                iマップデータ[iＣｙ,iＣｘ] = IＢＬ＿空;
                iジェム取得数[1]++;
                seＳＥ.FlagOn(IＳＥ＿ジェム２);
                break;
                case IＢＬ＿ジェム３:
                iマップデータ[iＣｙ,iＣｘ] = IＢＬ＿空;
                iジェム取得数[2]++;
                neネット.SetCoefficient(DＮ減少係数);
                b紐変更フラグ = true;
                i紐変更カウンタ = 0;
                seＳＥ.FlagOn(IＳＥ＿ジェム３);
                break;
                case IＢＬ＿ジェム４:
                iマップデータ[iＣｙ,iＣｘ] = IＢＬ＿空;
                iジェム取得数[3]++;
                neネット.SetCoefficient(DＮ増加係数);
                b紐変更フラグ = true;
                i紐変更カウンタ = 0;
                seＳＥ.FlagOn(IＳＥ＿ジェム４);
                break;
                case IＢＬ＿ジェム５:
                iマップデータ[iＣｙ,iＣｘ] = IＢＬ＿空;
                iジェム取得数[4]++;
                seＳＥ.FlagOn(IＳＥ＿ジェム５);
                bクリアフラグ = true;
                break;
                default:
                break;
            }
        }
        /// <summary>
        /// DＮ投擲速度 is 10, so the cap is 10^8 - 1 = 99,999,999, which fits the eight-digit score
        /// display. The high score follows immediately and is cleared only at program start.
        /// </summary>
        public static void ScoreAdd(int i加算スコア){
            iスコア += i加算スコア;
            if(iスコア >= System.Math.Pow(DＮ投擲速度,8)){
                iスコア = (int)System.Math.Pow(DＮ投擲速度,8) - 1;
            }
            if(iハイスコア < iスコア){
                iハイスコア = iスコア;
            }
        }
        /// <summary>
        /// Moves the text cursor to the start of the next row. If that passes row 4, rows 1 to 4
        /// shift up into 0 to 3, row 4 is blanked, and the cursor stays on row 4.
        /// </summary>
        static void Kaigyou(){
            i描画カーソルＹ++;
            i描画カーソルＸ = 0;
            if(i描画カーソルＹ >= Sテキストバッファ高){
                for(int i = 1; i < Sテキストバッファ高; i++){
                    sテキストバッファ[i-1] = sテキストバッファ[i];
                }
                sテキストバッファ[Sテキストバッファ高-1] = string.Empty;
                i描画カーソルＹ--;
            }
        }
        /// <summary>
        /// Draws in back-to-front order: background, map, player, net, rope, the top bar with time
        /// and scores, then an overlay chosen by iゲーム状態.
        /// </summary>
        static void DrawActScreen(){
            int i一時保存 = 0;
            int i先頭行 = 0;
            ClearDrawScreen();
            // 背景
            i一時保存 = (int)(dマップ基準Ｙ / 40.0);
            DrawGraph(0 ,IマップベースＹ + i一時保存 , i背景ＧＨ[IＧＨ背＿月と地球], FALSE);
            // マップ
            i先頭行 = (int)((0.0 - dマップ基準Ｙ) / DＰ最高速度Ｙ );
            for(int i = i先頭行 + I表示マップ高  + 1; i >= i先頭行 - 2; i--){ // +1は切れ対策、-2で処理を軽減
                if(i < 0 || i > Iマップ高  - 1){
                    continue;
                }
                // Only non-empty chips are drawn, 6 pixels higher than their grid position because
                // of Iブロックオフセット.
                for(int j = 0; j < Iマップ幅; j++){
                    if(iマップデータ[i,j] != 0){
                        DrawGraph(IマップベースＸ + j * Iチップサイズ, IマップベースＹ + i * Iチップサイズ + (int)dマップ基準Ｙ + Iブロックオフセット , iブロックＧＨ[iマップデータ[i,j]], TRUE);
                    }
                }
            }
            // キャラクター
            plプレイヤー.Draw();
            neネット.Draw();
            if(neネット.GetState() != IＮ状態＿保持){
                for(int i = 0; i < Iジェム最大数; i++){
                    DrawRotaGraph(IマップベースＸ + ns紐[i].iＸ, IマップベースＹ + ns紐[i].iＹ + (int)dマップ基準Ｙ, 1.0, d紐角度, iネットＧＨ[1], TRUE, FALSE);
                }
            }
            // 時間とスコア
            DrawGraph(0, 0, i汎用ＧＨ[IＧＨ汎＿画面上部], TRUE);
            NumDraw(i時間分, 100, 5, I分桁数);
            NumDraw(i時間, 130, 5, I秒桁数);
            NumDraw(iスコア, 500, 5, Iスコア桁数);
            NumDraw(iハイスコア, 700, 5, Iスコア桁数);
            // ゲーム状態別の表示
            if(iゲーム状態 == I状態＿イベント){
                // The event window is drawn at half opacity (128 of 255). Blending is then reset
                // so the face and text draw opaque.
                SetDrawBlendMode(DX_BLENDMODE_ALPHA, 128);
                DrawGraph(I枠ベースＸ + 118 , I枠ベースＹ + 224, i汎用ＧＨ[IＧＨ汎＿イベント窓], TRUE);
                SetDrawBlendMode(DX_BLENDMODE_NOBLEND, 0);
                if(iイベントキャラ == 0){
                    DrawExtendGraph(I枠ベースＹ + 123, I枠ベースＹ + 244, I枠ベースＹ + 123+64, I枠ベースＹ + 244+64, iＰ表情ＧＨ[iイベントＣタイプ], TRUE);
                }
                for(int i = 0; i < Sテキストバッファ高; i++){
                    DrawString(193, 234 + i*17, sテキストバッファ[i], GetColor(255, 255, 255));
                }
                // The ▼ flips visibility after the counter passes 10, which is every 11 drawn
                // frames. It sits at the text cursor on a 17-pixel grid.
                if(bキーウェイトフラグ == true){
                    if(i点滅カウンタ > I点滅時間){
                        i点滅カウンタ = 0;
                        i点滅スイッチ = !i点滅スイッチ;
                    }
                    i点滅カウンタ++;
                    if(i点滅スイッチ == true){
                        DrawString(193 + i描画カーソルＸ*17, 234 + i描画カーソルＹ*17, "▼", GetColor(255, 255, 255));
                    }
                }
            }
            else if(iゲーム状態 == I状態＿ポーズ){
                DrawBox(268, 274, 468, 374, GetColor(0, 0, 0), TRUE);
                DrawString(318, 284, "ＰＡＵＳＥ", GetColor(255, 255, 0));
                DrawString(318, 314, "ゲームに戻る", GetColor(255, 255, 255));
                DrawString(318, 344, "タイトルに戻る", GetColor(255, 255, 255));
                DrawString(288, 314 + 30*iカーソル位置, "⇒", GetColor(255, 255, 255));
            }
            else if(iゲーム状態 == I状態＿ゲームクリア){
                SetDrawBlendMode(DX_BLENDMODE_ALPHA, 128);
                DrawExtendGraph(I窓ベースＹ, 50, I窓ベースＸ + 450, 550, i汎用ＧＨ[IＧＨ汎＿イベント窓], TRUE);
                SetDrawBlendMode(DX_BLENDMODE_NOBLEND, 0);
                DrawGraph(I窓ベースＹ, 50, i汎用ＧＨ[IＧＨ汎＿結果窓], TRUE);
                for(int i = 0; i < Iジェム最大数; i++){
                    DrawGraph(I枠ベースＹ + 300, 135 + i*50, iブロックＧＨ[IＢＬ＿ジェム１ + i], TRUE);
                }
                for(int i = 0; i < Iジェム最大数; i++){
                    // Results appear in stages. Gem row i shows once the clear counter reaches 60
                    // × (i+1), the time row after 360, the total after 420, and the prompt at 480.
                    if(iクリアカウンタ >= I最大時間カウンタ * (i+1)){
                        NumDraw(iジェム取得数[i], I枠ベースＹ + 400,I窓ベースＸ + i*50, Iジェム桁数);
                        NumDraw(iジェム取得スコア[i], I枠ベースＹ + 470,I窓ベースＸ + i*50, Iスコア桁数);
                    }
                }
                if(iクリアカウンタ > I最大時間カウンタ * Iジェム最大数 + I最大時間カウンタ){ // 通過時間
                    NumDraw(i時間分, I枠ベースＹ + 340, I枠ベースＹ + 400, I分桁数);
                    NumDraw(i時間, I枠ベースＹ + 370, I枠ベースＹ + 400, I秒桁数);
                    // Converts the 0 to 59 frame count into a two-digit fraction. Example: 30 × 99
                    // / 60 = 49.
                    NumDraw(i時間カウンタ*99/I最大時間カウンタ, I枠ベースＹ + 400, I枠ベースＹ + 400, I秒桁数);
                    NumDraw(i時間スコア, I枠ベースＹ + 470, I枠ベースＹ + 400, Iスコア桁数);
                }
                if(iクリアカウンタ > I最大時間カウンタ * Iジェム最大数 + I最大時間カウンタ * 2){ // 合計スコア
                    NumDraw(iスコア, I枠ベースＹ + 470, I枠ベースＹ + 450, Iスコア桁数);
                }
                if(iクリアカウンタ >= I最大クリアカウンタ){
                    DrawString(I枠ベースＹ + 300, 500, "決定キーを押して下さい", GetColor(255, 255, 255));
                }
            }
            else if(iゲーム状態 == I状態＿ゲームオーバー){
                DrawBox(158, 274, 378, 374, GetColor(0, 0, 0), TRUE);
                DrawString(183, 284, "ＧＡＭＥ　ＯＶＥＲ", GetColor(255, 255, 0));
                // The retry and title choices, and the arrow, appear only after 60 frames of game
                // over.
                if(iオーバーカウンタ >= I最大オーバーカウンタ){
                    DrawString(183, 314, "     リトライ     ", GetColor(255, 255, 255));
                    DrawString(183, 344, "     タイトルに戻る", GetColor(255, 255, 255));
                    DrawString(193, 314 + 30*iカーソル位置, "⇒", GetColor(255, 255, 255));
                }
            }
            
            ScreenFlip();
        }
        /// <summary>
        /// Draws the value right-aligned in i最大桁数 digit images, ones digit furthest right, padded
        /// with zeros. Example: 345 in 8 digits gives i桁数 2, and the images from the left read
        /// 00000345.
        /// </summary>
        static void NumDraw(int i数値, int iＸ, int iＹ, int i最大桁数){
            int i桁数 = 0;
            int i一時保存 = 0;
            int i一時数値 = 10;
            // Counts the digits beyond the first. Example: 345 passes 10 and 100 but not 1000, so
            // i桁数 is 2. For 0 the loop never runs and a single 0 is drawn.
            while(i一時数値 <= i数値 ){
                i桁数++;
                i一時数値 *= 10;
            }
            for(int i = 0; i < i最大桁数; i++){
                if(i > i桁数){
                    i一時保存 = 0;
                }
                else{
                    i一時保存 = i数値 % 10;
                }
                // Position i counts from the right, so i = 0 (the ones digit) lands at x + (max -
                // 1) × 10.
                DrawGraph(iＸ + (i最大桁数 - 1 - i)* I数値画像幅, iＹ, i数字ＧＨ[i一時保存], TRUE);
                i数値 /= 10;
            }
        }
        /// <summary>
        /// Reads 180 lines of data\map.csv through the DxLib file functions and parses each
        /// comma-separated field into the matching map row. Any exception closes the file, shows a
        /// message box and returns -1, which ends the program through ActInit and Main.
        /// </summary>
        static int ReadMapData(){ // マップデータを読み込む
            int iファイルハンドル = 0;
            int iファイルサイズ = 0;
            StringBuilder sBuilder = new StringBuilder();
            try{
                iファイルサイズ = FileRead_size(Sデータフォルダ + "map.csv");
                // The builder is sized to the whole file so a single line always fits the buffer
                // passed to FileRead_gets.
                sBuilder.Capacity = iファイルサイズ; 
                iファイルハンドル = FileRead_open(Sデータフォルダ + "map.csv");
                string[] sSplitBuffer;
                for(int i = 0; i < Iマップ高 ; i++){
                    FileRead_gets(sBuilder, iファイルサイズ, iファイルハンドル);
                    sSplitBuffer = sBuilder.ToString().Split(',');
                    // The column count comes from each line's fields. A field that is not an
                    // integer, or more fields than the 27 map columns, throws and is handled
                    // below.
                    for(int j = 0; j < sSplitBuffer.Length; j++){
                        iマップデータ[i,j] = int.Parse(sSplitBuffer[j]);
                    }
                }
                FileRead_close(iファイルハンドル);
            }
            catch(Exception e){
                FileRead_close(iファイルハンドル);
                System.Windows.Forms.MessageBox.Show("マップデータ読み込み失敗\n" + e.ToString(), "エラー"); // 出力
                return -1;
            }
            return 0;
        }
    }
}
