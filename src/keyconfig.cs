/*
 * Holds the pad button bitmask assigned to each of ten actions and reads them from
 * data\KeyConfig.csv, with a backup copy for undoing edits. init loads the file, or sets defaults
 * when the file is missing, and then copies iキー into i保存キー. Set changes one entry from a pad
 * state, Reset restores all entries from the backup, and SaveKeyConfigData writes the file and
 * refreshes the backup only if the write succeeded. Other code tests input against iキー entries
 * directly as masks.
 */
using System;
using System.Text;
using System.IO;
using System.Windows.Forms;

using DxLibDLL;

namespace cast_a_net
{
	class KEYCONFIG
	{
		/// <summary>
		/// There are ten slots, but GetValidKeyNum reports nine; the tenth slot has an empty name.
		/// </summary>
		private const int Iキー数 = 10;
		private const int I有効キー数 = 9;

		//有効入力キーの総数を返す
		public int GetValidKeyNum()
		{
			return I有効キー数;
		}

		/// <summary>
		/// Names share their index with iキー and are written as the third column of the saved file.
		/// </summary>
		private string[] Sボタン名 = new string[]
		{"決定",
		 "ジャンプ",
		 "ふわふわ",
		 "ネット投擲",
		 "ネット引寄",
		 "ネット引寄２",
		 "ページアップ",
		 "ページダウン",
		 "ポーズ",
		 ""};//はみ出し防止用
		public int[] iキー = new int[Iキー数];
		public int[] i保存キー = new int[Iキー数];
		/// <summary>
		/// Returns the action name for a slot index, in the same order as iキー.
		/// </summary>
		public string GetButtonName(int i番号)
		{
			return Sボタン名[i番号];
		}

		public int init()
		{
			//キーコンフィグ設定読み込み
			if(ReadKeyConfigData() == -1)
			{
				//エラー（キーコンフィグ設定読み込み未完
				return -1;
			}
			//キーコンフィグバックアップ
			Backup();

			return 0;
		}
		//キーコンフィグバックアップ
		private void Backup()
		{
			for(int i = 0; i < Iキー数; i++)
			{
				i保存キー[i] = iキー[i];
			}
		}

		//キーのセット
		public int Set(int i番号, int i入力)
		{
			//戻り値０：成功、戻り値-1：キーの設定に失敗
			if((i入力 & DX.PAD_INPUT_1) != 0)
			{
				//１ボタン
				iキー[i番号] = DX.PAD_INPUT_1;
			}
			else if((i入力 & DX.PAD_INPUT_2) != 0)
			{
				//２ボタン
				iキー[i番号] = DX.PAD_INPUT_2;
			}
			else if((i入力 & DX.PAD_INPUT_3) != 0)
			{
				//３ボタン
				iキー[i番号] = DX.PAD_INPUT_3;
			}
			else if((i入力 & DX.PAD_INPUT_4) != 0)
			{
				//４ボタン
				iキー[i番号] = DX.PAD_INPUT_4;
			}
			else if((i入力 & DX.PAD_INPUT_5) != 0)
			{
				//５ボタン
				iキー[i番号] = DX.PAD_INPUT_5;
			}
			else if((i入力 & DX.PAD_INPUT_6) != 0)
			{
				//６ボタン
				iキー[i番号] = DX.PAD_INPUT_6;
			}
			else if((i入力 & DX.PAD_INPUT_7) != 0)
			{
				//７ボタン
				iキー[i番号] = DX.PAD_INPUT_7;
			}
			else if((i入力 & DX.PAD_INPUT_8) != 0)
			{
				//８ボタン
				iキー[i番号] = DX.PAD_INPUT_8;
			}
			else if((i入力 & DX.PAD_INPUT_9) != 0)
			{
				//９ボタン
				iキー[i番号] = DX.PAD_INPUT_9;
			}
			else if((i入力 & DX.PAD_INPUT_10) != 0)
			{
				//１０ボタン
				iキー[i番号] = DX.PAD_INPUT_10;
			}
			else
			{
				// No button 1 to 10 bit is in the input, so the entry is left unchanged. When
				// several buttons are held, the lowest-numbered one wins; for example, buttons 2
				// and 5 store button 2.
				return -1;
			}
			return 0;
		}

		//キーの復元
		public void Reset()
		{
			for(int i = 0; i < Iキー数; i++)
			{
				iキー[i] = i保存キー[i];
			}
		}

		//キー番号取得
		public int GetButtonNo(int i番号)
		{
			// Maps a stored mask back to its button number, 1 to 10. A cleared or unknown value
			// gives -1.
			switch(iキー[i番号])
			{
				case DX.PAD_INPUT_1:
					return 1;
				case DX.PAD_INPUT_2:
					return 2;
				case DX.PAD_INPUT_3:
					return 3;
				case DX.PAD_INPUT_4:
					return 4;
				case DX.PAD_INPUT_5:
					return 5;
				case DX.PAD_INPUT_6:
					return 6;
				case DX.PAD_INPUT_7:
					return 7;
				case DX.PAD_INPUT_8:
					return 8;
				case DX.PAD_INPUT_9:
					return 9;
				case DX.PAD_INPUT_10:
					return 10;
				default:
					break;
			}
			return -1;
		}

		//キーコンフィグ設定読み込み
		private int ReadKeyConfigData()
		{
			FileStream fs = null;
			StreamReader sr = null;
			string[] sTmp = null;	// 一時配列
			int iLineNo = 0;//行Ｎｏ
			//キーコンフィグ配列初期化
			for(int i = 0; i < Iキー数; i++)
			{
				// Cleared first, so slots the file does not reach stay 0.
				iキー[i] = 0;
			}
			try
			{
				using(fs = new FileStream("data\\KeyConfig.csv", FileMode.Open, FileAccess.Read))
				using(sr = new StreamReader(fs, Encoding.GetEncoding("Shift_JIS")))
				{
					while(sr.Peek() != -1)
					{
						//EOFでなければ処理する
						sTmp = sr.ReadLine().Split(',');
						if(sTmp[0].Replace("\"", string.Empty) == string.Empty)
							break;//このファイルには改行までカンマで区切られたデータしかない
						if(sTmp[0].Replace("\"", string.Empty).Substring(0, 1) != "#")//"は消して１文字目が#なら読まない
						{
							// Only the second field is used. Data lines fill slots in file order
							// and ignore the number in the first column, and more than ten data
							// lines throw into the general catch.
							iキー[iLineNo] = int.Parse(sTmp[1]);
							iLineNo++;
						}
					}
				}
			}
			catch(System.IO.FileNotFoundException)
			{
				//ファイルが無かったら初期値を設定する
				iキー[0] = DX.PAD_INPUT_1;//決定
				// Some actions share a button by default: slots 0 and 1 both use button 1, and
				// slots 5 and 6 both use button 6.
				iキー[1] = DX.PAD_INPUT_1;//ジャンプ
				iキー[2] = DX.PAD_INPUT_2;//ふわふわ
				iキー[3] = DX.PAD_INPUT_4;//ネット投擲
				iキー[4] = DX.PAD_INPUT_5;//ネット引寄１
				iキー[5] = DX.PAD_INPUT_6;//ネット引寄２
				iキー[6] = DX.PAD_INPUT_6;//ページアップ
				iキー[7] = DX.PAD_INPUT_3;//ページダウン
				iキー[8] = DX.PAD_INPUT_7;//ポーズ
				iキー[9] = DX.PAD_INPUT_8;
				return 0;
			}
			catch(Exception e)
			{
				System.Windows.Forms.MessageBox.Show("キーコンフィグデータ読み込み失敗" + "\n" + e.ToString(), "エラー");
				return -1;//エラー発生時は-1を返す
			}

			// ファイルを閉じる
			sr.Close();
			fs.Close();

			//成功!
			return 0;//成功したら0を返す
		}

		//キーコンフィグ設定書き込み
		public int SaveKeyConfigData()
		{
			FileStream fs;
			StreamWriter sw;
			try
			{
				using(fs = new FileStream("data\\KeyConfig.csv", FileMode.Create, FileAccess.Write))
				using(sw = new StreamWriter(fs, Encoding.GetEncoding("Shift_JIS")))
				{
					// The header starts with #, so ReadKeyConfigData skips it when reading back.
					sw.WriteLine("#番号,値,備考");
					for(int i = 0; i < Iキー数; i++)
					{
						// Each line has the form index,mask,name. The reader takes the mask from
						// the second field.
						sw.WriteLine(i.ToString() + "," + iキー[i].ToString() + "," + Sボタン名[i]);
					}
				}
			}
			catch(Exception e)
			{
				System.Windows.Forms.MessageBox.Show("キーコンフィグデータ書き込み失敗" + "\n" + e.ToString(), "エラー");
				return -1;
			}

			// ファイルを閉じる
			sw.Close();
			fs.Close();

			//バックアップ更新
			Backup();

			return 0;//戻り値０ファイル書き込み成功
		}
	}
}
