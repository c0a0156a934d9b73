/// <summary>
/// Lists feint kinds; FEINT_NONE is zero and each later member counts up by one in declaration
/// order.
/// </summary>
public enum FEINT_TYPE
{
	FEINT_NONE = 0,
	FEINT_CruyffTurn,
	FEINT_MarseilleRoulette,
	FEINT_Locomotive,
	FEINT_KickFeint,
	FEINT_StepOver,
	FEINT_Erashiko,
	FEINT_BodyFeint,
	FEINT_DoubleTouch,
	FEINT_Shapeu,
	FEINT_Matthews,
	FEINT_HeelLift,
	FEINT_MeiaRua,
	FEINT_Scissors,
	FEINT_Normal,
	FEINT_HeelLift2,
}
