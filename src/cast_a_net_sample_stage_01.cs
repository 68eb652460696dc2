/*
 * Runs a side-scrolling player: each Move call turns left/right and jump input into speed, lets
 * the net pull the player, resolves map collisions, scrolls the map vertically and stores the Y
 * for the next frame. Init must run first, because it sets the previous Y equal to the current Y,
 * so the first scroll step is zero. Cast and Pull start and end the net, Draw picks a frame from
 * the flags, and BGM loops one sound at a time.
 */
#define LIB_DX_ON
using System;
using System.Windows.Forms;

namespace cast_a_net
{
	class PLAYER
	{
		public double GetX(){ return dＸ; }
		public double GetY(){ return dＹ; }

		private double dＸ = 0;
		private double dＹ = 0;
		private double d速度Ｘ = 0;
		private double d速度Ｙ = 0;
		private double d加速度Ｘ = 0;
		private double d移動量Ｘ = 0;
		private double d移動量Ｙ = 0;
		private double d前Ｙ = 0;
		private int i向き = 0;
		private int i跳フラグ = 0;
		private int i下降フラグ = 0;
		private int i走フラグ = 0;
		private int i走カウンタ = 0;

		public void Init( double wdＸ, double wdＹ )
		{
			dＸ = wdＸ;
			dＹ = wdＹ;
			d前Ｙ = dＹ;

			d速度Ｘ = 0;
			d速度Ｙ = 0;
			d加速度Ｘ = 0;
			d移動量Ｘ = 0;
			d移動量Ｙ = 0;
			i向き = 1;
			i跳フラグ = 0;
			i下降フラグ = 0;
			i走フラグ = 0;
			i走カウンタ = 0;

			ScrollCheck();
		}

		public void Move( int wi左右フラグ, bool wbジャンプフラグ, bool bふわふわフラグ )
		{
			double d角度 = 0;

			d加速度Ｘ = 0;
			d移動量Ｘ = 0;
			d移動量Ｙ = 0;
			i走フラグ = 0;
			i下降フラグ = 0;

			if( wi左右フラグ != 0 ){
				// Math.Sign(0) is 0, so starting from rest counts as reversing. For example, speed
				// 0 pressing right gives acceleration 0.4, while speed 3 pressing right gives 0.1.
				if( Math.Sign( d速度Ｘ ) == wi左右フラグ  ){
					d加速度Ｘ += wi左右フラグ * 0.1;
				} else {
					d加速度Ｘ += wi左右フラグ * 0.1 * 4;
				}
				i向き = wi左右フラグ;
				i走フラグ = 1;
			} else {
				// With no input, a friction of 0.3 acts against the current speed.
				d加速度Ｘ -= Math.Sign( d速度Ｘ ) * 0.1 * 3;
			}
			d速度Ｘ += d加速度Ｘ;

			if( Math.Abs( d速度Ｘ ) > 12 ){
				d速度Ｘ = Math.Sign( d速度Ｘ ) * 12;
			}

			d移動量Ｘ += d速度Ｘ;

			// With no input, a move smaller than 1 is dropped for this frame, though the speed
			// itself is kept.
			if( wi左右フラグ == 0 ){
				if( Math.Abs( d移動量Ｘ ) < 1 ){
					d移動量Ｘ = 0;
				}
			}

			if( i跳フラグ == 0 && wbジャンプフラグ == true ){
				// Running makes the jump higher. At speed 12 the jump speed is -(7.5 + 12/5) =
				// -9.9.
				d速度Ｙ = -( 7.5 + Math.Abs( d速度Ｘ ) / 5 );
				i跳フラグ = 1;
			}

			// Letting go of jump while rising adds half of gravity again, capped at 0, which gives
			// a shorter jump.
			if( i跳フラグ == 1 && wbジャンプフラグ == false && d速度Ｙ < 0 ){
				d速度Ｙ += GAME.DＰ重力加速度 / 2;
				if( d速度Ｙ > 0 ){
					d速度Ｙ = 0;
				}
			}

			// Holding the float flag while falling applies only 1/8 of gravity.
			if( d速度Ｙ > 0 && bふわふわフラグ == true ){
				d速度Ｙ += GAME.DＰ重力加速度 / 8;
			} else {
				d速度Ｙ += GAME.DＰ重力加速度;
			}

			if( Math.Abs( d速度Ｙ ) > 32 ){
				d速度Ｙ = Math.Sign( d速度Ｙ ) * 32;
			}

			d移動量Ｙ = d速度Ｙ;

			if( GAME.neネット.GetState() == 3 ){
				// When the net is in state 3 and farther than 192 times its coefficient, a pull of
				// 12 times the coefficient toward the net replaces the speed and is added to the
				// move.
				if( Math.Pow( dＸ - GAME.neネット.GetX(), 2 ) + Math.Pow( dＹ - GAME.neネット.GetY(), 2 ) 
					> Math.Pow( 192 * GAME.neネット.GetCoefficient(), 2 ) )
				{
					d角度 = Math.Atan2( GAME.neネット.GetY() - dＹ, GAME.neネット.GetX() - dＸ );
					d速度Ｘ = Math.Cos( d角度 ) * 12 * GAME.neネット.GetCoefficient();
					d速度Ｙ = Math.Sin( d角度 ) * 12 * GAME.neネット.GetCoefficient();
					d移動量Ｘ += d速度Ｘ;
					d移動量Ｙ += d速度Ｙ;
				}
			}

			MoveCheck();

			if( d移動量Ｙ >= 0 ){ 
				i下降フラグ = 1; 
			}

			if( i走フラグ == 1 ){
				i走カウンタ++;
				if( i走カウンタ >= 20 ){
					i走カウンタ = 0;
				}
			}

			ScrollCheck();

			d前Ｙ = dＹ;
		}

		private int MoveCheck()
		{
			double d新Ｘ = 0;
			int i参照Ｘ = 0;
			int i参照Ｙ = 0;
			bool b音フラグ = false;

			// Probes at ±15 in X, at the feet (+30) and the head (-30). Y is applied before the X
			// probes, so those use the new Y. d新Ｘ is not read afterward.
			if( GAME.MapHitCheck( dＸ -15, dＹ + 30, ref d新Ｘ, ref d移動量Ｙ, out i参照Ｘ ) == 3 ){ d速度Ｙ = 0; }
			if( GAME.MapHitCheck( dＸ +15, dＹ + 30, ref d新Ｘ, ref d移動量Ｙ, out i参照Ｘ ) == 3 ){ d速度Ｙ = 0; }
			if( GAME.MapHitCheck( dＸ -15, dＹ - 30, ref d新Ｘ, ref d移動量Ｙ, out i参照Ｘ ) == 4 ){ d速度Ｙ *= -1; b音フラグ = true; }
			if( GAME.MapHitCheck( dＸ +15, dＹ - 30, ref d新Ｘ, ref d移動量Ｙ, out i参照Ｘ ) == 4 ){ d速度Ｙ *= -1; b音フラグ = true; }

			dＹ += d移動量Ｙ;

			if( GAME.MapHitCheck( dＸ -15, dＹ + 30, ref d移動量Ｘ, ref d新Ｘ, out i参照Ｘ ) == 2 ){ d速度Ｘ = 0; }
			if( GAME.MapHitCheck( dＸ +15, dＹ + 30, ref d移動量Ｘ, ref d新Ｘ, out i参照Ｘ ) == 1 ){ d速度Ｘ = 0; }
			if( GAME.MapHitCheck( dＸ -15, dＹ + 0,  ref d移動量Ｘ, ref d新Ｘ, out i参照Ｘ ) == 2 ){ d速度Ｘ = 0; }
			if( GAME.MapHitCheck( dＸ +15, dＹ + 0,  ref d移動量Ｘ, ref d新Ｘ, out i参照Ｘ ) == 1 ){ d速度Ｘ = 0; }
			if( GAME.MapHitCheck( dＸ -15, dＹ - 30, ref d移動量Ｘ, ref d新Ｘ, out i参照Ｘ ) == 2 ){ d速度Ｘ = 0; }
			if( GAME.MapHitCheck( dＸ +15, dＹ - 30, ref d移動量Ｘ, ref d新Ｘ, out i参照Ｘ ) == 1 ){ d速度Ｘ = 0; }

			dＸ += d移動量Ｘ;

			// Checks one pixel below each foot. Chip values 1 or 2 under either foot mean the
			// player is grounded and may jump.
			i参照Ｘ = GAME.GetChipParam( dＸ -15, dＹ + 30 + 1 );
			i参照Ｙ = GAME.GetChipParam( dＸ +15, dＹ + 30 + 1 );

			if( i参照Ｘ == 1 || i参照Ｘ == 2 || i参照Ｙ == 1 || i参照Ｙ == 2 ){
				i跳フラグ = 0;
			} else {
				i跳フラグ = 1;
			}

			if( b音フラグ == true ){
				GAME.seＳＥ.Play( 2 );
			}

			return 0;
		}

		private void ScrollCheck()
		{
			// Above Y 5472 the map base follows the player's Y change. Otherwise it is held at
			// -5152.
			if( dＹ < 5472 ){
				GAME.dマップ基準Ｙ += d前Ｙ - dＹ;
			} else if( GAME.dマップ基準Ｙ != -5152 ){
				GAME.dマップ基準Ｙ = -5152;
			}
		}

		public void Cast( int wi上下フラグ, int wi左右フラグ )
		{
			double d角度 = 0;

			if( GAME.neネット.GetState() == 0 ){
				if( wi上下フラグ == 0 && wi左右フラグ == 0 ){
					// Acos(1) is 0 and Acos(-1) is π, so a throw with no direction goes the way
					// the player faces.
					d角度 = Math.Acos( i向き );
				} else {
					d角度 = Math.Atan2( wi上下フラグ, wi左右フラグ );
				}
				GAME.neネット.Trown( dＸ, dＹ, d角度, 10.0 );
			}
		}

		public void Pull( int wi上下フラグ, int wi左右フラグ, bool wbすり抜けフラグ )
		{
			if( GAME.neネット.GetState() != 0 ){
				GAME.neネット.Removed( wbすり抜けフラグ );
			}
		}

		public void Draw()
		{
			int i参照番号 = 0;

			//画像参照番号を作る
			if( i跳フラグ == 1 ){
				// Airborne uses frame 3, or 4 when falling. Running alternates frames 1 and 2
				// every 10 ticks of the 0–19 counter.
				i参照番号 = 3 + i下降フラグ;
			} else if( i走フラグ == 1 ){
				i参照番号 = 1 + (int)Math.Truncate( i走カウンタ / 10.0 );
			} else {
				i参照番号 = 0;
			}

			//左向き
			if( i向き == -1 ){
				DxLibDLL.DX.DrawGraph( -32 + (int)( dＸ - 32 ), 24 + (int)( dＹ - 32 ) + (int)GAME.dマップ基準Ｙ, GAME.iプレイヤーＧＨ[ i参照番号 ], DxLibDLL.DX.TRUE );
			//右向き
			} else {
				DxLibDLL.DX.DrawTurnGraph( -32 + (int)( dＸ - 32 ), 24 + (int)( dＹ - 32 ) + (int)GAME.dマップ基準Ｙ, GAME.iプレイヤーＧＨ[ i参照番号 ], DxLibDLL.DX.TRUE );
			}
		}
	}

	class BGM
	{
		private int[] iＢＧＭＳＨ = new int[2];

		public void Load()
		{
			iＢＧＭＳＨ[0] = DxLibDLL.DX.LoadSoundMem( "sound\\cast_a_net_stage.ogg" );
		}

		public void Play( int iＢＧＭ番号 )
		{
			// Stopping every handle first keeps only one track looping.
			Stop();
			DxLibDLL.DX.PlaySoundMem( iＢＧＭＳＨ[iＢＧＭ番号], DxLibDLL.DX.DX_PLAYTYPE_LOOP );
		}

		public void Stop()
		{
			for( int i = 0; i < 2; i++ ){
				if( DxLibDLL.DX.CheckSoundMem( iＢＧＭＳＨ[i] ) == DxLibDLL.DX.TRUE ){
					DxLibDLL.DX.StopSoundMem( iＢＧＭＳＨ[i] );
				}
			}
		}

		public void Stop( int iＢＧＭ番号 )
		{
			DxLibDLL.DX.StopSoundMem( iＢＧＭＳＨ[iＢＧＭ番号] );
		}
	}
}
