/*
 * Exercises the key configuration and the map editor against their files. GameTest deletes both
 * files before each test, so init and ReadData first see defaults. Later tests save, read back
 * with a fresh object and compare.
 */
using System.Linq;
using DxLibDLL;
using Xunit;

namespace cast_a_net
{
	public class ConfigTests : GameTest
	{
		[Fact]
		public void WithNoKeyConfigFileTheDefaultKeysAreSet()
		{
			KEYCONFIG kc = new KEYCONFIG();
			Assert.Equal(0, kc.init());
			Assert.Equal(new[] { 1, 1, 2, 4, 5, 6, 6, 3, 7 }, Enumerable.Range(0, kc.GetValidKeyNum()).Select(kc.GetButtonNo));
		}

		[Fact]
		public void ThePressedButtonBecomesTheBindingAndIsSavedAndReadBack()
		{
			KEYCONFIG kc = new KEYCONFIG();
			kc.init();
			// A state with an arrow and button 3 binds button 3; an arrow with no button is
			// refused with -1.
			Assert.Equal(0, kc.Set(0, DX.PAD_INPUT_LEFT | DX.PAD_INPUT_3));
			Assert.Equal(3, kc.GetButtonNo(0));
			// An arrow alone is no button: the binding stays.
			Assert.Equal(-1, kc.Set(1, DX.PAD_INPUT_UP));
			Assert.Equal(1, kc.GetButtonNo(1));
			// 初期状態に戻す brings back the last saved set.
			kc.Reset();
			Assert.Equal(1, kc.GetButtonNo(0));
			kc.Set(8, DX.PAD_INPUT_10);
			Assert.Equal(0, kc.SaveKeyConfigData());
			KEYCONFIG read = new KEYCONFIG();
			Assert.Equal(0, read.init());
			Assert.Equal(kc.iキー, read.iキー);
			Assert.Equal(10, read.GetButtonNo(8));
		}

		[Fact]
		public void WithNoUserMapTheEditorStartsWithBorderColumnsAndAFloor()
		{
			MAPEDIT me = new MAPEDIT();
			Assert.Equal(0, me.ReadData());
			for(int y = 0; y < GAME.Iマップ高; y++)
			{
				for(int x = 0; x < GAME.Iマップ幅; x++)
				{
					int expected = x == 0 || x == 26 ? 2 : y == 179 ? 1 : 0;
					Assert.Equal(expected, me.iマップデータ[y, x]);
				}
			}
		}

		[Fact]
		public void TheMapSavedByTheEditorIsReadBackAndPlayedAsTheUserMap()
		{
			MAPEDIT me = new MAPEDIT();
			me.ReadData();
			me.iマップデータ[0, 1] = 7;
			me.iマップデータ[178, 25] = 4;
			Assert.Equal(0, me.SaveData());
			MAPEDIT read = new MAPEDIT();
			Assert.Equal(0, read.ReadData());
			Assert.Equal(me.iマップデータ, read.iマップデータ);
			Set("iマップモード", 1);
			try
			{
				Assert.Equal(0, Call("ActInit"));
			}
			finally
			{
				// iマップモード is static, so it is put back for later tests even if ActInit fails.
				Set("iマップモード", 0);
			}
			Assert.Equal(me.iマップデータ, GAME.iマップデータ);
		}
	}
}
