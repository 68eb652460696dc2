/*
 * Checks collision and net rules on the shared static map, player and net, clearing the map first
 * so that only the placed chips can be hit.
 */
using System;
using Xunit;

namespace cast_a_net
{
	public class RuleTests : GameTest
	{
		[Fact]
		public void MapHitCheckStopsEachDirectionOnePixelShortOfAWall()
		{
			Array.Clear(GAME.iマップデータ, 0, GAME.iマップデータ.Length);
			GAME.iマップデータ[10, 10] = 2; // x and y 320 to 351
			int chip;
			double mx = 0, my = 10;
			// The chip spans 320 to 351, so moving down 10 from 315 is cut to 4 and ends on 319.
			// The return value gives the side: 3 down, 4 up, 1 right, 2 left, 0 for none.
			Assert.Equal(3, GAME.MapHitCheck(330, 315, ref mx, ref my, out chip));
			Assert.Equal(4, my);
			Assert.Equal(2, chip);
			my = -10;
			Assert.Equal(4, GAME.MapHitCheck(330, 356, ref mx, ref my, out chip));
			Assert.Equal(-3, my);
			mx = 10;
			my = 0;
			Assert.Equal(1, GAME.MapHitCheck(315, 330, ref mx, ref my, out chip));
			Assert.Equal(4, mx);
			mx = -10;
			Assert.Equal(2, GAME.MapHitCheck(356, 330, ref mx, ref my, out chip));
			Assert.Equal(-3, mx);
			mx = 0;
			Assert.Equal(4, GAME.MapHitCheck(330, 330, ref mx, ref my, out chip));
			mx = 10;
			Assert.Equal(0, GAME.MapHitCheck(100, 330, ref mx, ref my, out chip));
			Assert.Equal(10, mx);
		}

		[Fact]
		public void BoxesAndCirclesHitWhenTheirEdgesTouch()
		{
			// Edges that touch count as a hit: boxes with centres 10 apart and half sizes of 5 and
			// 5, or circles of radius 3 and 7 whose centres, (0,0) and (6,8), are 10 apart.
			Assert.True(FUNC.HitCheckRR(0, 0, 5, 5, 10, 0, 5, 5));
			Assert.True(FUNC.HitCheckRR(0, 0, 5, 5, 0, -10, 5, 5));
			Assert.False(FUNC.HitCheckRR(0, 0, 5, 5, 10.5, 0, 5, 5));
			Assert.False(FUNC.HitCheckRR(0, 0, 5, 5, 10, 10.5, 5, 5));
			Assert.True(FUNC.HitCheckCC(0, 0, 3, 6, 8, 7));
			Assert.False(FUNC.HitCheckCC(0, 0, 3, 6, 8.1, 7));
		}

		[Fact]
		public void TheNetSticksToBlock1BouncesOffBlock2AndIsPulledBack()
		{
			Array.Clear(GAME.iマップデータ, 0, GAME.iマップデータ.Length);
			for(int y = 5; y < 15; y++)
			{
				GAME.iマップデータ[y, 6] = 2; // x 192 to 223
			}
			GAME.plプレイヤー.Init(100, 300);
			GAME.neネット.Init();
			GAME.neネット.Trown(100, 300, 0, 10);
			for(int i = 0; i < 40; i++)
			{
				GAME.neネット.Move();
				Assert.NotEqual(3, GAME.neネット.GetState());
			}
			Assert.True(GAME.neネット.GetX() < 192);
			for(int y = 5; y < 15; y++)
			{
				GAME.iマップデータ[y, 6] = 1;
			}
			GAME.neネット.Init();
			GAME.neネット.Trown(100, 300, 0, 10);
			for(int i = 0; i < 40 && GAME.neネット.GetState() == 1; i++)
			{
				GAME.neネット.Move();
			}
			Assert.Equal(3, GAME.neネット.GetState());
			// After Pull, the net is moved while its state is 2, and it ends at 0.
			GAME.plプレイヤー.Pull(0, 0, false);
			for(int i = 0; i < 40 && GAME.neネット.GetState() == 2; i++)
			{
				GAME.neネット.Move();
			}
			Assert.Equal(0, GAME.neネット.GetState());
		}
	}
}
