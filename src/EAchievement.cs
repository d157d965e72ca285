/// <summary>
/// The achievements the game awards; each is kept by name in the local player's stats.
/// </summary>
public enum EAchievement
{
	None,
	A_BottleSmasher,
	A_batmobile,
	A_heartofdarkness,
	A_onTheFence,
	A_thetraveller,
	A_MP_BFF,
	A_MP_Brief_Acquaintance,
	A_MP_Comrade_In_Arms,
	A_MP_Friends_With_Benefits,
	A_MP_Nuclear_Warfare,
	A_MP_One_Night_Stand
}
