/*
 * Defines sound effect ids and a player that loads each sound into a DX Library handle and plays
 * queued sounds once per frame. Callers set flags with FlagOn during a frame, and Play() restarts
 * each flagged sound from the beginning and clears its flag, so repeated requests in one frame
 * play once. Play(int) skips the queue. Load must run before any play call.
 */
namespace cast_a_net
{
	/// <summary>
	/// Values index both arrays in SE, so the order must match Load and stay within the ten slots.
	/// </summary>
	enum eＳＥ番号
	{
		select,//ＳＥ番号0セレクト音
		決定,//ＳＥ番号1決定音
		ゴン,//ＳＥ番号2ゴン
		ネットゲット1,//ＳＥ番号3ネットゲット1
		ネットゲット2,
		ネットゲット3,
		ネットゲット4,
		ネットゲット5,
		ネット結合,//ＳＥ番号8ネット結合音
		ネット跳ね返り//ＳＥ番号9ネット跳ね返り
	}
	class SE
	{
		//ＳＥ
		private const int 最大ＳＥ数 = 10;
		private int[] iＳＥＳＨ = new int[最大ＳＥ数];
		private bool[] bＳＥフラグ = new bool[最大ＳＥ数];
		public SE()
		{
			for(int i = 0; i < 最大ＳＥ数; i++)
			{
				bＳＥフラグ[i] = false;
			}
		}
		public void Load()
		{
			iＳＥＳＨ[(int)eＳＥ番号.select] = DxLibDLL.DX.LoadSoundMem(@"sound\select.wav");
			iＳＥＳＨ[(int)eＳＥ番号.決定] = DxLibDLL.DX.LoadSoundMem(@"sound\decide.wav");
			iＳＥＳＨ[(int)eＳＥ番号.ゴン] = DxLibDLL.DX.LoadSoundMem(@"sound\gon.wav");
			iＳＥＳＨ[(int)eＳＥ番号.ネットゲット1] = DxLibDLL.DX.LoadSoundMem(@"sound\gemget1.wav");
			iＳＥＳＨ[(int)eＳＥ番号.ネットゲット2] = DxLibDLL.DX.LoadSoundMem(@"sound\gemget2.wav");
			iＳＥＳＨ[(int)eＳＥ番号.ネットゲット3] = DxLibDLL.DX.LoadSoundMem(@"sound\gemget3.wav");
			iＳＥＳＨ[(int)eＳＥ番号.ネットゲット4] = DxLibDLL.DX.LoadSoundMem(@"sound\gemget4.wav");
			iＳＥＳＨ[(int)eＳＥ番号.ネットゲット5] = DxLibDLL.DX.LoadSoundMem(@"sound\gemget5.wav");
			iＳＥＳＨ[(int)eＳＥ番号.ネット結合] = DxLibDLL.DX.LoadSoundMem(@"sound\bond.wav");
			iＳＥＳＨ[(int)eＳＥ番号.ネット跳ね返り] = DxLibDLL.DX.LoadSoundMem(@"sound\reflect.wav");
		}

		public void FlagOn(int iＳＥ番号)
		{
			bＳＥフラグ[iＳＥ番号] = true;
		}

		public void Play()
		{
			for(int i = 0; i < 最大ＳＥ数; i++)
			{
				if(bＳＥフラグ[i])
				{
					//もしサウンドが有れば止めて鳴らす
					if(DxLibDLL.DX.CheckSoundMem(iＳＥＳＨ[i]) == DxLibDLL.DX.TRUE)
					{
						DxLibDLL.DX.StopSoundMem(iＳＥＳＨ[i]);
					}
					DxLibDLL.DX.PlaySoundMem(iＳＥＳＨ[i], DxLibDLL.DX.DX_PLAYTYPE_BACK);
					// Cleared after playing, so a flag fires once and needs a new FlagOn.
					bＳＥフラグ[i] = false;
				}
			}
		}

		//指定したＳＥをすぐに鳴らす
		public void Play(int iＳＥ番号)
		{
			//もしサウンドが有れば止めて鳴らす
			if(DxLibDLL.DX.CheckSoundMem(iＳＥＳＨ[iＳＥ番号]) == DxLibDLL.DX.TRUE)
			{
				DxLibDLL.DX.StopSoundMem(iＳＥＳＨ[iＳＥ番号]);
			}
			DxLibDLL.DX.PlaySoundMem(iＳＥＳＨ[iＳＥ番号], DxLibDLL.DX.DX_PLAYTYPE_BACK);
		}
	}
}
