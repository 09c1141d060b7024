using UnityEngine;

/// <summary>
/// The runner prefab and the models put inside it: the selected hero in its saved figure, or a
/// follower by the colour of its crystal.
/// </summary>
public class CharacterHolder : MonoBehaviour {
	public GameObject mBasicPrefab;
	/// <summary>
	/// Hero models by hero and figure: hero 101 figures 1 to 3, then 102, up to 105.
	/// </summary>
	public Transform[] mHeroModels;
	/// <summary>
	/// Follower models: 101 (blue), 102 (red), 103 (purple and ninja).
	/// </summary>
	public Transform[] mXiaodiModels;

	private string mHeroId;
	private int mHeroFigure;

	public Transform GetHero(bool isReload) {
		if (isReload || mHeroId == null) {
			mHeroId = PlayerPrefs.GetString("CharacterSelected", "101");
			mHeroFigure = PlayerPrefs.GetInt("CharacterFigure" + (int.Parse(mHeroId) - 100), 1);
		}
		return mHeroModels[(int.Parse(mHeroId) - 101) * 3 + mHeroFigure - 1];
	}

	public Transform GetXiaodi(string crystalName) {
		if (crystalName.StartsWith("crystal red")) {
			return mXiaodiModels[1];
		}
		if (crystalName.StartsWith("crystal purple") || crystalName == "ninja") {
			return mXiaodiModels[2];
		}
		return mXiaodiModels[0];
	}
}
