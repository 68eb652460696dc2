/*
 * Simulates a thrown net as a small state machine: 0 is held (not drawn), 1 is flying, 2 is
 * returning, and 3 is bonded. Trown sets the position and a velocity from angle and speed and
 * enters state 1. Move runs once per frame: in flight it applies gravity and switches to state 2
 * beyond 192 × the coefficient from the player. In state 2 it homes at speed 12 until the pick-up
 * check against the player succeeds. MoveCheck resolves map hits through GAME.MapHitCheck,
 * vertical first, and BondCheck turns a chip-1 hit into state 3 and queues sounds.
 */
using System;
using DxLibDLL;

namespace cast_a_net
{
	class NET
	{
		private double dＸ = 0.0;
		private double dＹ = 0.0;
		private double d速度Ｘ = 0.0;
		private double d速度Ｙ = 0.0;
		private double d移動量Ｘ = 0.0;
		private double d移動量Ｙ = 0.0;

		/// <summary>
		/// Scales the return distance; Init sets it to 1.
		/// </summary>
		private double d係数 = 0.0;

		public NET()
		{
		}

		private int i状態 = 0;
		/// <summary>
		/// Set through Removed. While true, a returning net moves straight through the map.
		/// </summary>
		private bool bすり抜けフラグ = false;
		//状態取得
		public int GetState()
		{
			return i状態;
		}
		//Ｘを取得
		public double GetX()
		{
			return dＸ;
		}
		//Ｙを取得
		public double GetY()
		{
			return dＹ;
		}
		//係数を取得
		public double GetCoefficient()
		{
			return d係数;
		}

		//状態をセット
		public void SetState(int wi状態)
		{
			i状態 = wi状態;
		}
		//係数をセット
		public void SetCoefficient(double wd係数)
		{
			d係数 = wd係数;
		}
		//初期化
		public void Init()
		{
			dＸ = 0;
			dＹ = 0;
			d速度Ｘ = 0;
			d速度Ｙ = 0;
			d移動量Ｘ = 0;
			d移動量Ｙ = 0;
			d係数 = 1;
			i状態 = 0;
			bすり抜けフラグ = false;
		}
		//投げる
		public void Trown(double wdＸ, double wdＹ, double wd角度, double wd速度)
		{
			dＸ = wdＸ;
			dＹ = wdＹ;
			// The angle is in radians. For example, speed 10 at angle 0 gives velocity (10, 0).
			d速度Ｘ = wd速度 * Math.Cos(wd角度);
			d速度Ｙ = wd速度 * Math.Sin(wd角度);
			d移動量Ｘ = 0.0;
			d移動量Ｙ = 0.0;
			i状態 = 1;
		}
		//消す
		public void Removed(bool wbすり抜けフラグ)
		{
			i状態 = 2;
			bすり抜けフラグ = wbすり抜けフラグ;
		}

		//投げる移動処理
		public void Move()
		{
			double d差 = 0.0;
			d移動量Ｘ = 0.0;
			d移動量Ｙ = 0.0;

			if(i状態 == 1)
			{
				// 生きている時 i状態 = 1
				if(Math.Pow(dＸ - GAME.plプレイヤー.GetX(), 2) + Math.Pow(dＹ - GAME.plプレイヤー.GetY(), 2) > Math.Pow(256 * 0.75 * d係数, 2))
				{
					//プレイヤーから256*0.75*係数(192*係数)以上離れたらネットが元に戻る
					i状態 = 2;
					d速度Ｘ = 0;
					d速度Ｙ = 0;
				}
				d移動量Ｘ += d速度Ｘ;
				d速度Ｙ += GAME.DＮ重力加速度;
				d移動量Ｙ += d速度Ｙ;
				MoveCheck();
			}//生きている時 i状態 = 1
			// 死んでいる時 i状態 = 2
			else if(i状態 == 2)
			{
				// When FUNC.HitCheckRR is true for the player's position with 15, 30 and the net's
				// with 8, 8, the net is picked up and goes back to state 0.
				if(FUNC.HitCheckRR(GAME.plプレイヤー.GetX(), GAME.plプレイヤー.GetY(), 15, 30, dＸ, dＹ, 8, 8))
				{
					//プレイヤーがネットを拾ったかどうかの判定
					//i状態 = 0と成って拾われた状態になる
					i状態 = 0;
					bすり抜けフラグ = false;
				}
				else
				{
					// Atan2は値の域がパイからマイナスパイらしい
					// 角度を求める
					d差 = Math.Atan2(GAME.plプレイヤー.GetY() - dＹ, GAME.plプレイヤー.GetX() - dＸ);
					d速度Ｘ = Math.Cos(d差) * 12;
					d速度Ｙ = Math.Sin(d差) * 12;
					d移動量Ｘ += d速度Ｘ;
					d移動量Ｙ += d速度Ｙ;
					//ネットがプレイヤーに向かって行っている
					if(bすり抜けフラグ)
					{
						//ネットの座標を変更して終わり
						dＸ += d移動量Ｘ;
						dＹ += d移動量Ｙ;
					}
					else
					{
						//ネットがマップにヒットする
						MoveCheck();
					}
				}//ネットが死んでいない時
			}
		}

		//移動チェック
		private int MoveCheck()
		{
			// Receives the unused axis, so each pass lets MapHitCheck adjust only one axis.
			double dt移動量 = 0.0;//使わない移動量の受け皿
			int iチップ = 0;

			//左下
			if(GAME.MapHitCheck(dＸ - 8, dＹ + 8, ref dt移動量, ref d移動量Ｙ, out iチップ) == 3)
			{
				d速度Ｙ = 0;
				// ネット結合と跳ね返りのＳＥを再生
				BondCheck(iチップ);
			}
			//右下
			if(GAME.MapHitCheck(dＸ + 8, dＹ + 8, ref dt移動量, ref d移動量Ｙ, out iチップ) == 3)
			{
				d速度Ｙ = 0;
				// ネット結合と跳ね返りのＳＥを再生
				BondCheck(iチップ);
			}
			//左上
			if(GAME.MapHitCheck(dＸ - 8, dＹ - 8, ref dt移動量, ref d移動量Ｙ, out iチップ) == 4)
			{
				d速度Ｙ = 0;
				// ネット結合と跳ね返りのＳＥを再生
				BondCheck(iチップ);
			}
			//右上
			if(GAME.MapHitCheck(dＸ + 8, dＹ - 8, ref dt移動量, ref d移動量Ｙ, out iチップ) == 4)
			{
				d速度Ｙ = 0;
				// ネット結合と跳ね返りのＳＥを再生
				BondCheck(iチップ);
			}
			// Y is applied before the horizontal checks, so they test corners at the new height.
			dＹ += d移動量Ｙ;


			//左下
			if(GAME.MapHitCheck(dＸ - 8, dＹ + 8, ref d移動量Ｘ, ref dt移動量, out iチップ) == 2)
			{
				// Horizontal checks look for code 2 on the left corners and 1 on the right ones.
				// Vertical checks look for 3 on the lower corners and 4 on the upper ones.
				d速度Ｘ = 0;
				// ネット結合と跳ね返りのＳＥを再生
				BondCheck(iチップ);
			}
			//右下
			if(GAME.MapHitCheck(dＸ + 8, dＹ + 8, ref d移動量Ｘ, ref dt移動量, out iチップ) == 1)
			{
				d速度Ｘ = 0;
				// ネット結合と跳ね返りのＳＥを再生
				BondCheck(iチップ);
			}
			//左上
			if(GAME.MapHitCheck(dＸ - 8, dＹ - 8, ref d移動量Ｘ, ref dt移動量, out iチップ) == 2)
			{
				d速度Ｘ = 0;
				// ネット結合と跳ね返りのＳＥを再生
				BondCheck(iチップ);
			}
			//右上
			if(GAME.MapHitCheck(dＸ + 8, dＹ - 8, ref d移動量Ｘ, ref dt移動量, out iチップ) == 1)
			{
				d速度Ｘ = 0;
				// ネット結合と跳ね返りのＳＥを再生
				BondCheck(iチップ);
			}
			dＸ += d移動量Ｘ;

			return 0;
		}

		//ネット結合と跳ね返り処理
		private void BondCheck(int iチップ)
		{
			//ネット結合と跳ね返りのＳＥを再生
			if(iチップ == 1)
			{
				// A chip-1 hit bonds the net (state 3). Chip 2 only queues the rebound sound, and
				// any other chip does nothing.
				i状態 = 3;
				GAME.seＳＥ.FlagOn((int)eＳＥ番号.ネット結合);
				return;
			}
			if(iチップ == 2) GAME.seＳＥ.FlagOn((int)eＳＥ番号.ネット跳ね返り);
		}

		//描画
		public void Draw()
		{
			if(i状態 != 0)
			{
				// Drawn centred on its 16-pixel box, shifted by the map's base Y and the same -32
				// column origin used elsewhere.
				DX.DrawGraph(-32 + (int)(dＸ-8.0), 24 + (int)(dＹ-8.0)+(int)GAME.dマップ基準Ｙ, GAME.iネットＧＨ[0], DX.TRUE);
			}
		}
	}
}
