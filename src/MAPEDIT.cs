/*
 * A tile-map editor with its own 60-frame loop over a 180-row by 27-column grid that is loaded
 * from and saved to data\UserMap.csv. Init must run first: it calls ReadData, which fills the grid
 * with defaults and then overwrites rows from the file, and then places the cursor on the bottom
 * editable row. Each frame, Main polls the pad and derives edge input. It then either moves the
 * cursor and scroll offset (state 1) or runs the pause menu (state 9), calls MapEditDraw, and
 * plays sounds queued on GAME.seＳＥ. Choosing the save item calls SaveData before Main returns.
 */
using System;
using System.Text;
using System.IO;
using System.Windows.Forms;

using DxLibDLL;

namespace cast_a_net
{
	class MAPEDIT
	{
		 // 初期化処理
		public int Init()
		{
			if(ReadData() == -1)
			{
				//エラー
				return -1;
			}
			iカーソルＸ = 1;
			iカーソルＹ = 178;
			// The offset is 178 - 18 + 1 = 161, so the 18 visible rows are 161 to 178 and the
			// cursor sits on the bottom visible row.
			iオフセットＹ = iカーソルＹ - 18 + 1;
			i選択ブロック = 1;
			i状態 = 1;

			return 0;
		}

		// メイン処理
		public int Main()
		{
			//抜ける時true
			bool b抜ける = false;
			int ret = 0;
			int i移動量Ｘ = 0;
			int i移動量Ｙ = 0;

			// Baseline for the frame wait below, which busy-spins until about 16.7 ms have passed
			// since this value.
			i現在時刻 = DX.GetNowCount();

			//メインループ
			while(DX.ProcessMessage() == 0 && DX.CheckHitKey(DX.KEY_INPUT_ESCAPE) == 0)
			{
				//16.6ミリ秒(約1/60)経ってなかったら少し待って先頭に戻る
				// ミリ秒単位で精度の低い処理
				while(DX.GetNowCount() - i現在時刻 < 16.66666666666666666666666666)
				{
					// 何もしない
				}
				i現在時刻 = DX.GetNowCount();

				// FPS計測
				if(i現在時刻 - iＦＰＳ計測時刻 >= 1000)
				{
					iＦＰＳ = iＦＰＳカウンタ;
					iＦＰＳカウンタ = 0;
					iＦＰＳ計測時刻 = i現在時刻;
				}
				//エッジ入力の処理
				//入力の状態をrytにいれる
				int ryt = DX.GetJoypadInputState(DX.DX_INPUT_KEY_PAD1);
				// Edge input holds the bits pressed now but not last frame. For example, previous
				// 0b0100 and now 0b0110 give edge 0b0010.
				iエッジ入力 = ryt & ~i入力;
				i入力 = ryt;

				i移動量Ｙ = 0;
				i移動量Ｘ = 0;

				// Key repeat works like this: a direction fires on the press frame, then again
				// while held each time the counter exceeds 10, about every 11 frames. All
				// directions and the page keys share one counter, so any firing delays the rest.
				if((iエッジ入力 & DX.PAD_INPUT_LEFT) != 0 || ((i入力 & DX.PAD_INPUT_LEFT) != 0 && i入力カウンタ > 10))
				{
					i入力カウンタ = 0;
					i移動量Ｘ--;
				}
				if((iエッジ入力 & DX.PAD_INPUT_RIGHT) != 0 || ((i入力 & DX.PAD_INPUT_RIGHT) != 0 && i入力カウンタ > 10))
				{
					i入力カウンタ = 0;
					i移動量Ｘ++;
				}
				if((iエッジ入力 & DX.PAD_INPUT_UP) != 0 || ((i入力 & DX.PAD_INPUT_UP) != 0 && i入力カウンタ > 10))
				{
					i入力カウンタ = 0;
					i移動量Ｙ--;
				}
				if((iエッジ入力 & DX.PAD_INPUT_DOWN) != 0 || ((i入力 & DX.PAD_INPUT_DOWN) != 0 && i入力カウンタ > 10))
				{
					i入力カウンタ = 0;
					i移動量Ｙ++;
				}
				//エディタ画面
				if(i状態 == 1)
				{
					// カーソル移動
					// Ｘ移動
					if(i移動量Ｘ != 0)
					{
						// X stays within 1 to 25, because columns 0 and 26 are the border columns
						// that ReadData fills with 2. Y stays within 0 to 178, so row 179, the
						// filled bottom row, is never edited.
						if(iカーソルＸ + i移動量Ｘ > 0 && iカーソルＸ + i移動量Ｘ < 26)
							iカーソルＸ += i移動量Ｘ;
					}
					// Ｙ移動
					if(i移動量Ｙ != 0)
					{
						if(iカーソルＹ + i移動量Ｙ >= 0 && iカーソルＹ + i移動量Ｙ < 179)
							iカーソルＹ += i移動量Ｙ;
					}
					// 画面外に出たら描画オフセットＹを移動させる
					if(i移動量Ｙ == -1 && iカーソルＹ == iオフセットＹ - 1)
						iオフセットＹ--;
					// The view scrolls one row only when the cursor steps just outside the window.
					// With offset 161 the window is 161 to 178, and stepping up to 160 lowers the
					// offset to 160.
					if(i移動量Ｙ == 1 && iカーソルＹ == 18 + iオフセットＹ)
						iオフセットＹ++;

					// From here the Y movement variable is reused to hold the page direction: -1
					// for up, 1 for down, 0 for none.
					i移動量Ｙ = 0;
					// ページアップ
					if((iエッジ入力 & GAME.kcキーコンフィグ.iキー[6]) != 0 || ((i入力 & GAME.kcキーコンフィグ.iキー[6]) != 0 && i入力カウンタ > 10))
					{
						// A page moves the cursor 18 rows, clamped to the grid range 0 to 178.
						iカーソルＹ -= 18;
						if(iカーソルＹ < 0)
							iカーソルＹ = 0;
						i移動量Ｙ = -1;
						i入力カウンタ = 0;
					}
					// ページダウン
					if((iエッジ入力 & GAME.kcキーコンフィグ.iキー[7]) != 0 || ((i入力 & GAME.kcキーコンフィグ.iキー[7]) != 0 && i入力カウンタ > 10))
					{
						iカーソルＹ += 18;
						if(iカーソルＹ > 178)
							iカーソルＹ = 178;
						i移動量Ｙ = 1;
						i入力カウンタ = 0;
					}
					// ページアップ/ダウン（描画オフセットＹ移動）
					if(i移動量Ｙ != 0)
					{
						// The offset moves a full page and is clamped to 0 to 161, so the last
						// drawn row, offset + 17, never passes 178.
						iオフセットＹ += i移動量Ｙ * 18;
						if(iオフセットＹ < 0)
							iオフセットＹ = 0;
						if(iオフセットＹ > 161)
							iオフセットＹ = 161;
					}

					// ブロック選択/決定
					if((iエッジ入力 & GAME.kcキーコンフィグ.iキー[4]) != 0)
					{
						// Block ids cycle through 1 to 7, wrapping at both ends. Only edge input
						// counts here, so holding the key does not repeat.
						i選択ブロック++;
						if(i選択ブロック > 7)
							i選択ブロック = 1;
					}
					if((iエッジ入力 & GAME.kcキーコンフィグ.iキー[3]) != 0)
					{
						i選択ブロック--;
						if(i選択ブロック < 1)
							i選択ブロック = 7;
					}
					// Placing and erasing use held input, so holding the button while moving
					// paints or clears a trail. The value 0 is the empty cell that MapEditDraw
					// skips.
					if((i入力 & GAME.kcキーコンフィグ.iキー[1]) != 0)
					{
						iマップデータ[iカーソルＹ, iカーソルＸ] = i選択ブロック;
					}
					if((i入力 & GAME.kcキーコンフィグ.iキー[2]) != 0)
					{
						iマップデータ[iカーソルＹ, iカーソルＸ] = 0;
					}
					// ポーズ
					if((iエッジ入力 & GAME.kcキーコンフィグ.iキー[8]) != 0)
					{
						// The pause menu has three items, 0 to 2, and starts on the first.
						i状態 = 9;
						iカーソル位置 = 0;
						i最大カーソル位置 = 2;
					}
				}//エディタ画面
				//ポーズ画面
				else if(i状態 == 9)
				{
                    //カーソル下
					if((iエッジ入力 & DX.PAD_INPUT_DOWN) != 0)
					{
						// Menu cursor wraps, e.g. moving down from item 2 returns to item 0.
						iカーソル位置++;
						if(iカーソル位置 > i最大カーソル位置)
							iカーソル位置 = 0;
                        GAME.seＳＥ.FlagOn((int)eＳＥ番号.select);
					}
					//カーソル上
					if((iエッジ入力 & DX.PAD_INPUT_UP) != 0)
					{
						iカーソル位置--;
						if(iカーソル位置 < 0)
							iカーソル位置 = i最大カーソル位置;
                        GAME.seＳＥ.FlagOn((int)eＳＥ番号.select);
					}
                    //決定
					if((iエッジ入力 & GAME.kcキーコンフィグ.iキー[0]) != 0)
					{
						// Item 0 resumes editing. Item 1 saves and exits, and still exits with -1
						// if the save failed. Item 2 exits without saving.
						if(iカーソル位置 == 0)
						{
							//画面を戻す
							i状態 = 1;
						}
						else if(iカーソル位置 == 1)
						{
							//保存してタイトルに戻る
							if(SaveData() == -1)
							{
								ret = -1;
							}
							b抜ける = true;
						}
						else
						{
							//抜ける
							b抜ける = true;
						}
						GAME.seＳＥ.FlagOn((int)eＳＥ番号.決定);
					}
				}//ポーズ画面
				//ＳＥ
				MapEditDraw();
                GAME.seＳＥ.Play();
				i入力カウンタ++;
				// Cycles 0 to 59. MapEditDraw shows the block preview only in the first 30 frames,
				// which makes it blink once a second.
				i時間カウンタ++;
				if(i時間カウンタ >= 60)
					i時間カウンタ = 0;
				iＦＰＳカウンタ++;
				// Exit is checked after this frame has been drawn, so the last menu state is still
				// shown once.
				if(b抜ける) return ret;
			}
			//途中でタスクバーからシャットダウンされたら強制抜けが発動して戻り値が-1になるかもしれない
			return -1;
		}

		// マップエディタ描画
		public void MapEditDraw()
		{
			// Draws the 18 visible rows from bottom to top and all 27 columns, skipping 0 cells.
			// Screen x is -32 + X * 32, so border column 0 falls off the left edge. Screen y is 24
			// + (Y - offset) * 32 - 6; for example, row 170 with offset 161 draws at y 306.
			DX.ClearDrawScreen();
			int Ｙ;
			int Ｘ;
			//描画範囲判定
			//Ｙ座標(描画オフセットＹ開始)
			for(Ｙ = iオフセットＹ+18-1; Ｙ >= iオフセットＹ; Ｙ--)
			{
				//Ｘ座標
				for(Ｘ = 0; Ｘ < 27; Ｘ++)
				{
					if(iマップデータ[Ｙ, Ｘ] != 0)
					{
						//マップデータが空気以外ならば表示
						DX.DrawGraph(-32 + Ｘ * 32, 24 + (Ｙ - iオフセットＹ) * 32 - 6, GAME.iブロックＧＨ[iマップデータ[Ｙ, Ｘ]], DX.TRUE);
					}
				}
			}

			// カーソルの位置にブロックを表示
			if(i選択ブロック != 0 && i時間カウンタ < 30)
				DX.DrawGraph(-32 + iカーソルＸ * 32, 24 + (iカーソルＹ - iオフセットＹ) * 32 - 6, GAME.iブロックＧＨ[i選択ブロック], DX.TRUE);
			// カーソル描画
			DX.DrawGraph(-32 + iカーソルＸ * 32, 24 + (iカーソルＹ - iオフセットＹ) * 32, GAME.i汎用ＧＨ[4], DX.TRUE);

			// ポーズ画面
			if(i状態 == 9)
			{
				// The arrow sits 30 pixels lower per menu item, matching the three item lines at
				// 314, 344 and 374.
				DX.DrawBox(268, 274, 568, 374, DX.GetColor(0, 0, 0), DX.TRUE);
				DX.DrawString(318, 284, "ＭＥＮＵ", DX.GetColor(255, 255, 0));
				DX.DrawString(318, 314, "マップエディタに戻る", DX.GetColor(255, 255, 255));
				DX.DrawString(318, 344, "セーブしてタイトルに戻る", DX.GetColor(255, 255, 255));
				DX.DrawString(318, 374, "セーブしないでタイトルに戻る", DX.GetColor(255, 255, 255));
				DX.DrawString(288, 314+30*iカーソル位置, "⇒", DX.GetColor(255, 255, 255));
			}

			//表画面と裏画面の入れ替え
			DX.ScreenFlip();
		}

		// マップ読み込み
		public int ReadData()
		{
			FileStream fs = null;
			StreamReader sr = null;
			string[] sTmp = null;	// 一時配列
			int iLineNo = 0;//行Ｎｏ
			int iTmp = 0;

			//マップデータ配列初期化
			for(iTmp = 0; iTmp < 180; iTmp++)
			{
				// マップデータの両端を画面外のブロックにしておくことで
				// 両端に移動できないようにしている
				iマップデータ[iTmp, 0] = 2;
				// Both border columns are set to 2 in every row. Interior cells start empty,
				// except that row 179 is filled with 1.
				iマップデータ[iTmp, 26] = 2;

				for(int i = 1; i < 26; i++)
				{
					if(iTmp < 179)
						iマップデータ[iTmp, i] = 0;
					else
						iマップデータ[iTmp, i] = 1;
				}
			}
			try
			{
				using(fs = new FileStream("data\\UserMap.csv", FileMode.Open, FileAccess.Read))
				using(sr = new StreamReader(fs, Encoding.GetEncoding("Shift_JIS")))
				{
					// Each data line fills the next row in file order, starting from row 0. A line
					// with an empty first field ends reading, and rows not in the file keep their
					// defaults.
					while(sr.Peek() != -1)
					{
						//EOFでなければ処理する
						sTmp = sr.ReadLine().Split(',');
						if(sTmp[0].Replace("\"", string.Empty) == string.Empty)
							break;//このファイルには改行までカンマで区切られたデータしかない
						// After quotes are removed, lines whose first field starts with # are
						// skipped as comments.
						if(sTmp[0].Replace("\"", string.Empty).Substring(0, 1) != "#")//"は消して１文字目が#なら読まない
						{
							for(iTmp = 0; iTmp < 27; iTmp++)
							{
								// Each line needs at least 27 numeric fields. A short line, a bad
								// number or more than 180 data lines throws and ends in the
								// general catch, which shows a message and returns -1.
								iマップデータ[iLineNo, iTmp] = int.Parse(sTmp[iTmp]);
							}
							iLineNo++;
						}
					}
				}
			}
			catch(System.IO.FileNotFoundException)
			{
				// A missing file is not an error, and the default grid is kept.
				return 0;
			}
			catch(Exception e)
			{
				System.Windows.Forms.MessageBox.Show("ユーザーマップデータ読み込み失敗" + "\n" + e.ToString(), "エラー");
				return -1;//エラー発生時は-1を返す
			}

			// ファイルを閉じる
			sr.Close();
			fs.Close();

			//成功!
			return 0;//成功したら0を返す
		}

		// マップデータ書き込み
		public int SaveData()
		{
			string lineＳ = String.Empty;
			FileStream fs;
			StreamWriter sw;
			//try-catch文での例外処理
			//try{処理}catch(Exception 変数名){処理}finally{処理}
			//例外発生時catchに飛ぶ
			//catch文は例外が発生しなければ処理されない
			//catch文の後ろにfinally{処理}を追記すると必ず最後に処理が実行される
			try
			{
				// FileMode.Create replaces any existing file. All 180 rows are written as 27
				// comma-separated numbers with no header, which is the layout ReadData reads back.
				using(fs = new FileStream("data\\UserMap.csv", FileMode.Create, FileAccess.Write))
				using(sw = new StreamWriter(fs, Encoding.GetEncoding("Shift_JIS")))
				{
					for(int iY = 0; iY < 180; iY++)
					{
						//行データクリア
						lineＳ = String.Empty;
						for(int iX = 0; iX < 27; iX++)
						{
							lineＳ += iマップデータ[iY, iX].ToString();
							// No comma follows the last column.
							if(iX != 26)
							{
								lineＳ += ",";
							}
						}

						//ファイルに書き込む
						sw.WriteLine(lineＳ); 
					}
				}
			}
			catch(Exception e)
			{
				//エラー
				System.Windows.Forms.MessageBox.Show("ユーザーマップデータ書き込み失敗" + "\n" + e.ToString(), "エラー");
				return -1;
			}

			// ファイルを閉じる
			sw.Close();
			fs.Close();
			return 0;
		}
		/// <summary>
		/// Indexed [row, column]. Rows 0 to 179 run from top to bottom.
		/// </summary>
		public int[,] iマップデータ = new int[180, 27];
		private int iカーソルＸ = 0;//Ｘ
		private int iカーソルＹ = 0;
		private int i選択ブロック = 0;
		private int iオフセットＹ = 0;
		/// <summary>
		/// 1 means editing and 9 means the pause menu.
		/// </summary>
		private int i状態 = 0;//状態
		/// <summary>
		/// Frames since a repeating key last fired.
		/// </summary>
		private int i入力カウンタ = 0;
		private int i時間カウンタ = 0;
		private int i入力 = 0;
		private int iエッジ入力 = 0;
		private int iカーソル位置 = 0;//カーソル
		private int i最大カーソル位置 = 0;
		private int iＦＰＳ = 0;
		private int iＦＰＳカウンタ = 0;
		/// <summary>
		/// Start of the current one-second window in which frames are counted.
		/// </summary>
		private int iＦＰＳ計測時刻 = 0;
		private int i現在時刻 = 0;

		// インスタンス化
		public MAPEDIT()
		{
		}
	}
}
