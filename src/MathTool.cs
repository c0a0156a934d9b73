/*
 * Static geometry helpers for 2D and ground-plane (XZ) work: signed and unsigned angles between
 * two directions seen from a center, closest points of two 3D lines, segment crossing on XZ, and a
 * projectile model estimating where a ball lands, plus a NaN check for quaternions. Angles are in
 * radians. The landing functions chain GetH, GetVe, GetOe and GetL, each result feeding the next.
 */
using UnityEngine;

class MathTool
{
	// zマイナス方向を指すベクトル
	public static readonly Vector3 Z_MINUS = new Vector3(0, 0, -1);

	/// <summary>
	/// 左回りの場合は＋、右回りの場合は－で返る
	/// 2Ｄベクトルを使って求める場合、光軸方向から見て回る方向で上記が変わる
	/// 例えば、光軸方向が 手前→奥 向き で 目標位置が左右にむいている場合は－で返る
	/// </summary>
	/// <param name="centerPos"></param>
	/// <param name="pos1"></param>
	/// <param name="pos2"></param>
	/// <returns></returns>
	public static float Get2DirAngle2( Vector2 centerPos, Vector2 pos1, Vector2 pos2 )
	{
		// Atan2 of the cross and dot of the two unit vectors gives the signed angle in -π..π;
		// center (0,0), pos1 (1,0), pos2 (0,1) gives π/2, and a point equal to the center
		// normalizes to zero and yields 0.
		Vector2 diffPos1 = new Vector2( pos1.x - centerPos.x, pos1.y - centerPos.y ).normalized;
		Vector2 diffPos2 = new Vector2( pos2.x - centerPos.x, pos2.y - centerPos.y ).normalized;
		return Mathf.Atan2( diffPos1.x * diffPos2.y - diffPos1.y * diffPos2.x, diffPos1.x * diffPos2.x + diffPos1.y * diffPos2.y );
	}


	/// <summary>
	/// Treats AB and CD as infinite lines and finds their closest points P and Q, not clamped to
	/// the segments; returns 0 with both outputs zero for a zero-length input, 1 when P and Q are
	/// within 1e-6, else 2.
	/// </summary>
	public static int GetCrossPoint( out Vector3[] aCrossPos, Vector3 vA, Vector3 vB, Vector3 vC, Vector3 vD )
	{
		Vector3 vecAB = vB - vA;
		Vector3 vecCD = vD - vC;

		var lenAB = vecAB.magnitude;
		var lenCD = vecCD.magnitude;

		aCrossPos = new Vector3[ 2 ];
		aCrossPos[ 0 ] = Vector3.zero;
		aCrossPos[ 1 ] = Vector3.zero;

		if( lenAB == 0 || lenCD == 0 )
		{
			return	0;
		}

		// 正規化（単位ベクトル：長さ１のベクトル）
		var fAB = vecAB.normalized;
		var fCD = vecCD.normalized;
		var vecAC = vC - vA;

		var cos = Vector3.Dot( fAB, fCD );
		// tmp is the squared sine of the angle between the lines; the two lengths solve the
		// condition that PQ is perpendicular to both directions.
		var tmp = 1.0f - cos * cos;
		var lenAP = ( Vector3.Dot( vecAC, fAB ) - cos * Vector3.Dot( vecAC, fCD ) ) / tmp;
		var lenCQ = ( cos * Vector3.Dot( vecAC, fAB ) - Vector3.Dot( vecAC, fCD ) ) / tmp;

		// 最近接点
		aCrossPos[ 0 ] = vA + fAB * lenAP;
		aCrossPos[ 1 ] = vC + fCD * lenCQ;

		if( ( aCrossPos[ 1 ] - aCrossPos[ 0 ] ).magnitude < 0.000001f )	{	return	1;	}	// 交差

		return	2;	// 離れている
	}



	/// <summary>
	/// Cross product of the x and z parts with y ignored; (1,0,0) and (0,0,1) give 1, and swapping
	/// them gives -1.
	/// </summary>
	public static float CrossXZ( Vector3 p0, Vector3 p1 )
	{
		return	(p0.x * p1.z) - (p0.z * p1.x);
	}

	public static bool GetCrossPointXZ( out Vector3 crossPos, Vector3 vA0, Vector3 vA1, Vector3 vB0, Vector3 vB1 )
	{
		crossPos = new Vector3();

		var vA = new Vector3( vA1.x - vA0.x, 0, vA1.z - vA0.z );
		var vB = new Vector3( vB1.x - vB0.x, 0, vB1.z - vB0.z );

		var vAB0	= new Vector3( vB0.x - vA0.x, 0, vB0.z - vA0.z );
		var vAB1	= new Vector3( vA1.x - vB0.x, 0, vA1.z - vB0.z );

		// nCross0 + nCross1 equals the cross of vB with vA, and nCross0 / nCross is the fraction
		// along A where line B passes; A from (0,0,0) to (2,0,0) and B from (1,0,-1) to (1,0,1)
		// give -2 and -2, rate 0.5, and a point at x 1, z 0.
		var nCross0 = CrossXZ( vB, vAB0 );
		var nCross1 = CrossXZ( vB, vAB1 );
		var nCross  = nCross0 + nCross1;

		// Parallel segments give zero and are rejected.
		if( 0.0f != nCross )
		{
			var nRate = nCross0 / nCross;
			// The rate alone places the point on the infinite line, so the segment test decides;
			// the result's y stays 0.
			if( IsCrossXZ( vA0, vA1, vB0, vB1 ) )
			{
				crossPos.x = vA0.x + nRate * vA.x;
				crossPos.z = vA0.z + nRate * vA.z;

				return	true;
			}
		}

		return	false;
	}

	public static bool IsCrossXZ( Vector3 vA0, Vector3 vA1, Vector3 vB0, Vector3 vB1 )
	{
		var vB10 = new Vector3( vB1.x - vB0.x, 0, vB1.z - vB0.z );
		var vB_A0 = new Vector3( vA0.x - vB0.x, 0, vA0.z - vB0.z );
		var vB_A1 = new Vector3( vA1.x - vB0.x, 0, vA1.z - vB0.z );

		// A positive product means both ends of A lie on the same side of B, so they cannot cross;
		// a zero product, an end touching the other line, still counts as crossing.
		if( 0 < CrossXZ( vB10, vB_A0 ) * CrossXZ( vB10, vB_A1 ) )
		{
			return	false;
		}

		var vA10 = new Vector3( vA1.x - vA0.x, 0, vA1.z - vA0.z );
		var vA_B0	= new Vector3( vB0.x - vA0.x, 0, vB0.z - vA0.z );
		var vA_B1	= new Vector3( vB1.x - vA0.x, 0, vB1.z - vA0.z );

		// The same straddle test with the two segments' roles swapped.
		if( 0 < CrossXZ( vA10, vA_B0 ) * CrossXZ( vA10, vA_B1 ) )
		{
			return	false;
		}

		return	true;
	}


	/// <summary>
	///	符号付き角度を求める
	/// </summary>
	public static float Get2DirAngleXZ( Vector3 centerPos, Vector3 pos1, Vector3 pos2 )
	{
		// Same signed atan2 angle as Get2DirAngle2, with x as the first axis and z as the second,
		// so height is ignored.
		var vTempPos1 = new Vector2( pos1.x - centerPos.x, pos1.z - centerPos.z );
		vTempPos1.Normalize();
		var vTempPos2 = new Vector2( pos2.x - centerPos.x, pos2.z - centerPos.z );
		vTempPos2.Normalize();
		
		return	Mathf.Atan2( vTempPos1.x * vTempPos2.y - vTempPos1.y * vTempPos2.x, vTempPos1.x * vTempPos2.x + vTempPos1.y * vTempPos2.y );
	}

	public static float Get2DirAngle3( Vector3 center, Vector3 pos1, Vector3 pos2 )
	{
		Vector3 dist1 = pos1 - center;
		Vector3 dist2 = pos2 - center;

		float lenDist1 = dist1.magnitude;
		float lenDist2 = dist2.magnitude;
		// Unsigned angle in 0..π from the cosine of the full 3D vectors, carrying no turn
		// direction.
		float cosTheta = Vector3.Dot( dist1, dist2 ) / ( lenDist1 * lenDist2 );

		return	Mathf.Acos( cosTheta );
	}

	/// <summary>
	/// 距離を測る際、高さを無視するため
	/// </summary>
	/// <param name="v1"></param>
	/// <param name="v2"></param>
	/// <returns></returns>
	public static float GetDistXZ( Vector3 v1, Vector3 v2 )
	{
		var vtmp = v1 - v2;
		vtmp.y = 0;
		return	vtmp.magnitude;
	}





	static float GRAVITY = 9.80665f; // 重力加速度
	/// <summary>
	/// 放物線の頂点の高さを求める Vs:投げ出しの速度 Os:投げ出しの角度 H0:投げ出しの高さ
	/// </summary>
	/// <param name="Vs"></param>
	/// <param name="Os"></param>
	/// <param name="H0"></param>
	/// <returns></returns>
	public static float GetH(float Vs, float Os, float H0)
	{
		// Adds the rise of the vertical speed component, (Vs·sin Os)²/2g; Vs 10 and Os π/6 give
		// 25/19.61, about 1.27 above H0.
		float c = Vs * Mathf.Sin(Os);
		return H0 + c * c / (2 * GRAVITY);
	}

	/// <summary>
	/// 着弾速度を求める
	/// </summary>
	/// <param name="Vs"></param>
	/// <param name="Os"></param>
	/// <param name="h"></param>
	/// <returns></returns>
	public static float GetVe(float Vs, float Os, float h)
	{
		// The horizontal part Vs·cos Os is unchanged in flight; combined with the vertical speed
		// gained by falling h from the apex it gives the impact speed.
		float c = Vs * Mathf.Cos(Os);
		return Mathf.Sqrt(c * c + 2 * GRAVITY * h);
	}

	/// <summary>
	/// 着弾角度を求める
	/// </summary>
	/// <param name="Vs"></param>
	/// <param name="Os"></param>
	/// <param name="h"></param>
	/// <returns></returns>
	public static float GetOe(float Vs, float Os, float h)
	{
		// Ratio of the vertical impact speed √(2gh) to the horizontal speed.
		return Mathf.Atan(Mathf.Sqrt(2 * GRAVITY * h) / (Vs * Mathf.Cos(Os)));
	}

	/// <summary>
	/// 投げ出したところから着弾したところまで距離を求める
	/// </summary>
	/// <param name="Vs"></param>
	/// <param name="Ve"></param>
	/// <param name="Os"></param>
	/// <param name="Oe"></param>
	/// <returns></returns>
	public static float GetL(float Vs, float Ve, float Os, float Oe)
	{
		// Sum of the horizontal run rising to the apex, Vs²·sin2Os/2g, and the run falling from
		// it, Ve²·sin2Oe/2g.
		float c = Vs * Vs * Mathf.Sin(2 * Os) + Ve * Ve * Mathf.Sin(2 * Oe);
		return c / (2 * GRAVITY);
	}

	/// <summary>
	/// ボールがどこに着弾するかを求める。
	/// </summary>
	/// <param name="ballPos"></param>
	/// <param name="vel"></param>
	/// <returns></returns>
	public static Vector3 GetLandPos( Vector3 ballPos, Vector3 vel )
	{
		// ゼロの可能性があるのでベクトルを作れるかチェック
		Vector3 velUni = vel.normalized;
		// A near-zero velocity returns the ball's position as is, y included, while the other
		// paths set y to 0.
		if( vel.magnitude < 0.0001f )
		{
			return	ballPos;
		}

		var hVel = vel; hVel.y = 0;	var uniHVel = hVel.normalized;

		if( velUni.y <= 0 )	// ボールが下を向いていたら垂直落下の計算は使えない
		{
			// For a level or falling ball, time to the ground comes from its height with the
			// squared downward speed added to g in the denominator, and only the horizontal
			// velocity moves the point.
			float timeToLand2 = Mathf.Sqrt( ( 2.0f * ballPos.y ) / ( GRAVITY + Mathf.Pow( Mathf.Abs( vel.y ), 2.0f ) ) );
			
			var pos2 = ballPos; pos2.y = 0;
			return	pos2 + hVel * timeToLand2;
		}
		
		// 角度を求める。
		float os2 = Mathf.Acos( Vector3.Dot( uniHVel, velUni ) );
		
		// os2 is the elevation angle between the velocity and its horizontal part; a straight-up
		// throw has a zero horizontal unit vector, so it lands at the ball's own x,z.
		float Vs = vel.magnitude;
		
		// 頂点の高さ（頂点の座標は投げ出した場所を座標原点にした高さ）
		float H2 = GetH( Vs, os2, ballPos.y );
		
		// 着弾速度
		float Ve2 = GetVe( Vs, os2, H2 );
		
		// 着弾角度
		float Oe2 = GetOe( Vs, os2, H2 );

		// 着弾場所までの距離
		float L = GetL( Vs, Ve2, os2, Oe2 );

		var pos3 = ballPos; pos3.y = 0;
		return	pos3 + uniHVel * L;
	}

	/// <summary>
	/// Same as GetLandPos except the falling case raises the downward speed to 1.7 instead of 2,
	/// which for speeds above 1 gives a smaller denominator and a farther landing point.
	/// </summary>
	public static Vector3 GetLandingPos( Vector3 ballPos, Vector3 vel )
	{
		// ゼロの可能性があるのでベクトルを作れるかチェック
		Vector3 velUni = vel.normalized;
		if( vel.magnitude < 0.0001f )
		{
			return	ballPos;
		}
		
		var hVel = vel; hVel.y = 0;	var uniHVel = hVel.normalized;
		
		if( velUni.y <= 0 )	// ボールが下を向いていたら垂直落下の計算は使えない
		{
			float timeToLand2 = Mathf.Sqrt( ( 2.0f * ballPos.y ) / ( GRAVITY + Mathf.Pow( Mathf.Abs( vel.y ), 1.7f ) ) );
			
			var pos2 = ballPos; pos2.y = 0;
			return	pos2 + hVel * timeToLand2;
		}

		// 角度を求める。
		float os2 = Mathf.Acos( Vector3.Dot( uniHVel, velUni ) );
		
		float Vs = vel.magnitude;
		
		// 頂点の高さ（頂点の座標は投げ出した場所を座標原点にした高さ）
		float H2 = GetH( Vs, os2, ballPos.y );
		
		// 着弾速度
		float Ve2 = GetVe( Vs, os2, H2 );
		
		// 着弾角度
		float Oe2 = GetOe( Vs, os2, H2 );
		
		// 着弾場所までの距離
		float L = GetL( Vs, Ve2, os2, Oe2 );
		
		var pos3 = ballPos; pos3.y = 0;
		return	pos3 + uniHVel * L;
	}



	/// <summary>
	/// True when any of the four components is NaN.
	/// </summary>
	public static bool IsQuatNaN( Quaternion quat )
	{
		if( float.IsNaN( quat.x ) )
		{
			return	true;
		}
		if( float.IsNaN( quat.y ) )
		{
			return	true;
		}
		if( float.IsNaN( quat.z ) )
		{
			return	true;
		}
		if( float.IsNaN( quat.w ) )
		{
			return	true;
		}

		return	false;
	}



}
