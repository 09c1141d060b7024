/*
 * Exposes prefab and effect references, assigned in the inspector, to other code through a static
 * Instance.
 */
using UnityEngine;

public class ObjectHolder : MonoBehaviour {
	public static ObjectHolder Instance { get; private set; }
	/// <summary>
	/// The headers only group the fields in the inspector and do not change behavior.
	/// </summary>
	[HeaderAttribute("Item")]
	public GameObject pfbCoin;
	public GameObject pfbCoinSpring;
	public GameObject pfbCrystalBlue;
	public GameObject pfbCrystalBlueSpring;
	public GameObject pfbCrystalRed;
	public GameObject pfbCrystalRedSpring;
	public GameObject pfbCrystalPurple;
	public GameObject pfbCrystalPurpleSpring;
	public GameObject pfbBomb;
	public GameObject pfbBombBig;
	public GameObject pfbBombSpring;
	public GameObject pfbBox;
	public GameObject pfbEnemy01;
	public GameObject pfbTrapNail;
	public GameObject pfbMissile;

	[HeaderAttribute("Effect")]
	public GameObject efxGetCoin;
	public GameObject efxBoomSmall;
	public GameObject efxBoomBig;
	public GameObject efxCrystalBreakBlue;
	public GameObject efxCrystalBreakRed;
	public GameObject efxCrystalBreakPurple;
	public GameObject efxNinjaBorn;
	public GameObject efxBoxExplosion;
	public GameObject efxPlayerDamage;

	void Awake()
	{
		// Each ObjectHolder sets Instance when it wakes, so if several exist the last one to wake
		// is kept.
		Instance = this;
	}
}
