/*
 * Runs the UFO shop screen, keeping in PlayerPrefs which of eight UFOs are unlocked, which one is
 * chosen, and the coin balance, and driving the browse, buy and select buttons. Start and showUFOs
 * load the saved state and turn the chosen tag into selectedUFOIndex; showUFOs then activates the
 * matching UFO object and sets button visibility. The arrow handlers step that index and refresh
 * sprite, display and buttons in that order. An unlock fills the first empty slot of a fixed
 * eight-entry tag array: UFO2 is granted by opening a page, the others cost coins. Spent coins are
 * saved at once, but the unlocked array and selection are written back only by quitShop, selectUFO
 * or application quit.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopManager : MonoBehaviour {

	public GameObject UFOLeftButton;
	public GameObject UFORightButton;
	public GameObject buyUFOButton;
	public GameObject buyFacebookButton;
	public GameObject selectUFOButton;
	public GameObject availableShopCoinsText;

	/// <summary>
	/// One GameObject per UFO; each must carry its UFO1..UFO8 tag, and entry n must be the UFO for
	/// index n, since showSelectedUFO matches by tag but changeSelectedUFOTag indexes by position.
	/// </summary>
	public GameObject[] UFOS;

	/// <summary>
	/// Eight fixed slots holding tags of unlocked UFOs; an empty string marks a free slot that
	/// unlockUFO fills.
	/// </summary>
	private string[] unlockedUFOS;
	/// <summary>
	/// Tag of the UFO the player has chosen, as opposed to the one merely being browsed.
	/// </summary>
	private string shopSelectedUFO = string.Empty;

	/// <summary>
	/// Index 0..7 of the UFO currently browsed in the shop; index n corresponds to tag UFO(n+1).
	/// </summary>
	private int selectedUFOIndex;
	/// <summary>
	/// Coin balance as read at the last unlock attempt; it is loaded only inside unlockUFO.
	/// </summary>
	private int currentShopCoinCounter;

	private const string PLAYER_PREFS_SELECTED_UFO = "selectedUFO";
	private const string PLAYER_PREFS_UNLOCKED_UFOS_ARRAY = "unlockedUFOSArray";
	private const string PLAYER_PREFS_SAVED_COINS_KEY = "savedCoins";

	/// <summary>
	/// Coin cost of each UFO except UFO2, which unlockUFO grants without charging.
	/// </summary>
	private const int UFO_PRICE = 100;

	private const string UFO_1_TAG = "UFO1";
	private const string UFO_2_TAG = "UFO2";
	private const string UFO_3_TAG = "UFO3";
	private const string UFO_4_TAG = "UFO4";
	private const string UFO_5_TAG = "UFO5";
	private const string UFO_6_TAG = "UFO6";
	private const string UFO_7_TAG = "UFO7";
	private const string UFO_8_TAG = "UFO8";

	void Start(){

		// Allocated before loading because the first-run branch of getUnlockedUFOs fills this
		// buffer by index.
		unlockedUFOS = new string[8];

		getUnlockedUFOs ();
		// The selection must be loaded before getIndexFromSelectedUFOTag turns its tag into an
		// index.
		getSelectedUFO ();
		getIndexFromSelectedUFOTag ();
		getSavedCoins (availableShopCoinsText);
	}

	/// <summary>
	/// Persists selection and unlocks on exit, since otherwise they are written only when the shop
	/// is left.
	/// </summary>
	void OnApplicationQuit(){
		saveSelectedUFO ();
	}

	public void getSavedCoins(GameObject counter){
		// On first run the key is created with 0 and the displayed text is left as it was.
		if(PlayerPrefs.HasKey(PLAYER_PREFS_SAVED_COINS_KEY)){
			int coinsCounter = PlayerPrefs.GetInt(PLAYER_PREFS_SAVED_COINS_KEY);
			counter.GetComponent<Text>().text = string.Empty + coinsCounter;
		}else{
			PlayerPrefs.SetInt(PLAYER_PREFS_SAVED_COINS_KEY, 0);
		}
	}

	/// <summary>
	/// Writes currentShopCoinCounter, so that field must be loaded and adjusted first, as unlockUFO
	/// does.
	/// </summary>
	public void saveCoins(){
		PlayerPrefs.SetInt(PLAYER_PREFS_SAVED_COINS_KEY, currentShopCoinCounter);
	}

	/// <summary>
	/// On first run the saved selection is created as UFO1, so shopSelectedUFO then holds UFO1.
	/// </summary>
	private void getSelectedUFO(){
		if (PlayerPrefs.HasKey (PLAYER_PREFS_SELECTED_UFO)) {
			shopSelectedUFO = PlayerPrefs.GetString (PLAYER_PREFS_SELECTED_UFO);
		} else {
			PlayerPrefs.SetString (PLAYER_PREFS_SELECTED_UFO, UFO_1_TAG);
			shopSelectedUFO = PlayerPrefs.GetString (PLAYER_PREFS_SELECTED_UFO);
		}
	}

	/// <summary>
	/// Loads the unlocked-tag array; on first run it stores UFO1 plus seven empty slots, so the
	/// first UFO starts owned and seven slots are free.
	/// </summary>
	private void getUnlockedUFOs(){
		if (PlayerPrefs.HasKey (PLAYER_PREFS_UNLOCKED_UFOS_ARRAY)) {
			// The stored array replaces the eight-slot buffer, so its length is whatever was
			// saved.
			unlockedUFOS = PlayerPrefsX.GetStringArray (PLAYER_PREFS_UNLOCKED_UFOS_ARRAY);
		} else {
			unlockedUFOS [0] = UFO_1_TAG;
			for (int i = 1; i < unlockedUFOS.Length; i++) {
				unlockedUFOS [i] = string.Empty;
			}
			PlayerPrefsX.SetStringArray (PLAYER_PREFS_UNLOCKED_UFOS_ARRAY, unlockedUFOS);
		}
	}

	/// <summary>
	/// Persists both the chosen tag and the unlocked array; unlocks made in this session exist only
	/// in memory until this runs.
	/// </summary>
	private void saveSelectedUFO(){
		PlayerPrefs.SetString (PLAYER_PREFS_SELECTED_UFO, shopSelectedUFO);
		PlayerPrefsX.SetStringArray (PLAYER_PREFS_UNLOCKED_UFOS_ARRAY, unlockedUFOS);
	}

	/// <summary>
	/// Recomputes shop buttons for the browsed UFO. Example: browsing UFO3, owned, with UFO1
	/// chosen, shows both arrows and the select button and no buy button; browsing an unowned UFO2
	/// shows buyFacebookButton instead of buyUFOButton.
	/// </summary>
	private void checkButtonsVisibility(){

		string currentShowedUFO = getUFOTagFromIndex ();

		// Every button is first reset so the checks below only need to switch some off or on.
		UFOLeftButton.SetActive (true);
		UFORightButton.SetActive (true);
		buyUFOButton.SetActive (true);
		buyFacebookButton.SetActive (true);
		selectUFOButton.SetActive (false);

		// Hiding the left arrow at UFO1 and the right arrow at UFO8 keeps arrow navigation inside
		// indices 0..7.
		if (currentShowedUFO.Equals (UFO_1_TAG)) {
			UFOLeftButton.SetActive (false);
		} else if(currentShowedUFO.Equals (UFO_8_TAG)) {
			UFORightButton.SetActive (false);
		}

		if (currentShowedUFO.Equals(UFO_2_TAG)) {
			buyUFOButton.SetActive (false);
			buyFacebookButton.SetActive (true);
		} else {
			buyUFOButton.SetActive (true);
			buyFacebookButton.SetActive (false);
		}

		// An owned UFO hides whichever buy button its case turned on above.
		for (int i = 0; i < unlockedUFOS.Length; i++) {
			if (unlockedUFOS [i].Equals (currentShowedUFO)) {
				if (currentShowedUFO.Equals (UFO_2_TAG)) {
					buyFacebookButton.SetActive (false);
				} else {
					buyUFOButton.SetActive (false);
				}
			}
		}

		// The select button appears only for an owned UFO that is not already the chosen one.
		for (int i = 0; i < unlockedUFOS.Length; i++) {
			if(unlockedUFOS[i].Equals(currentShowedUFO) && !currentShowedUFO.Equals(shopSelectedUFO)) {
				selectUFOButton.SetActive (true);
			}
		}
	}

	/// <summary>
	/// Activates only the UFO object whose tag matches the browsed index and deactivates the rest.
	/// </summary>
	private void showSelectedUFO(){

		string currentShowedUFO = getUFOTagFromIndex ();

		for (int i = 0; i < UFOS.Length; i++) {
			if (UFOS [i].tag.Equals (currentShowedUFO)) {
				UFOS [i].SetActive (true);
			} else {
				UFOS [i].SetActive (false);
			}
		}
	}

	/// <summary>
	/// Maps the chosen tag to its index; an unknown tag falls back to 0, that is UFO1.
	/// </summary>
	private void getIndexFromSelectedUFOTag(){
		switch(shopSelectedUFO){
			case UFO_1_TAG:
				selectedUFOIndex = 0;
			break;
			case UFO_2_TAG:
				selectedUFOIndex = 1;
			break;
			case UFO_3_TAG:
				selectedUFOIndex = 2;
			break;
			case UFO_4_TAG:
				selectedUFOIndex = 3;
			break;
			case UFO_5_TAG:
				selectedUFOIndex = 4;
			break;
			case UFO_6_TAG:
				selectedUFOIndex = 5;
			break;
			case UFO_7_TAG:
				selectedUFOIndex = 6;
			break;
			case UFO_8_TAG:
				selectedUFOIndex = 7;
			break;
			default:
				selectedUFOIndex = 0;
			break;
		}
	}

	/// <summary>
	/// Inverse of getIndexFromSelectedUFOTag; an index outside 0..7 yields UFO1.
	/// </summary>
	private string getUFOTagFromIndex(){
		string UFOTag = string.Empty;
		switch(selectedUFOIndex){
			case 0:
				UFOTag = UFO_1_TAG;
			break;
			case 1:
				UFOTag = UFO_2_TAG;
			break;
			case 2:
				UFOTag = UFO_3_TAG;
			break;
			case 3:
				UFOTag = UFO_4_TAG;
			break;
			case 4:
				UFOTag = UFO_5_TAG;
			break;
			case 5:
				UFOTag = UFO_6_TAG;
			break;
			case 6:
				UFOTag = UFO_7_TAG;
			break;
			case 7:
				UFOTag = UFO_8_TAG;
			break;
			default:
				UFOTag = UFO_1_TAG;
			break;
		}
		return UFOTag;
	}

	/// <summary>
	/// Gives the browsed UFO object its locked sprite, then swaps in the unlocked sprite if its tag
	/// appears anywhere in unlockedUFOS; sprites load from Resources under Sprites/UFOs.
	/// </summary>
	private void changeSelectedUFOTag(){
		switch(selectedUFOIndex){
			case 0:
			UFOS[selectedUFOIndex].GetComponent<Image>().sprite = Resources.Load<Sprite> ("Sprites/UFOs/locked_ufo_1");
			for (int i = 0; i < unlockedUFOS.Length; i++) {
				if(unlockedUFOS[i].Equals(UFO_1_TAG)){
					UFOS[selectedUFOIndex].GetComponent<Image>().sprite = Resources.Load<Sprite> ("Sprites/UFOs/ufo_1");
				}
			}
			break;
			case 1:
			UFOS[selectedUFOIndex].GetComponent<Image>().sprite = Resources.Load<Sprite> ("Sprites/UFOs/locked_ufo_2");
			for (int i = 0; i < unlockedUFOS.Length; i++) {
				if(unlockedUFOS[i].Equals(UFO_2_TAG)){
					UFOS[selectedUFOIndex].GetComponent<Image>().sprite = Resources.Load<Sprite> ("Sprites/UFOs/ufo_2");
				}
			}
			break;
			case 2:
			UFOS[selectedUFOIndex].GetComponent<Image>().sprite = Resources.Load<Sprite> ("Sprites/UFOs/locked_ufo_3");
			for (int i = 0; i < unlockedUFOS.Length; i++) {
				if(unlockedUFOS[i].Equals(UFO_3_TAG)){
					UFOS[selectedUFOIndex].GetComponent<Image>().sprite = Resources.Load<Sprite> ("Sprites/UFOs/ufo_3");
				}
			}
			break;
			case 3:
			UFOS[selectedUFOIndex].GetComponent<Image>().sprite = Resources.Load<Sprite> ("Sprites/UFOs/locked_ufo_4");
			for (int i = 0; i < unlockedUFOS.Length; i++) {
				if(unlockedUFOS[i].Equals(UFO_4_TAG)){
					UFOS[selectedUFOIndex].GetComponent<Image>().sprite = Resources.Load<Sprite> ("Sprites/UFOs/ufo_4");
				}
			}
			break;
			case 4:
			UFOS[selectedUFOIndex].GetComponent<Image>().sprite = Resources.Load<Sprite> ("Sprites/UFOs/locked_ufo_5");
			for (int i = 0; i < unlockedUFOS.Length; i++) {
				if(unlockedUFOS[i].Equals(UFO_5_TAG)){
					UFOS[selectedUFOIndex].GetComponent<Image>().sprite = Resources.Load<Sprite> ("Sprites/UFOs/ufo_5");
				}
			}
			break;
			case 5:
			UFOS[selectedUFOIndex].GetComponent<Image>().sprite = Resources.Load<Sprite> ("Sprites/UFOs/locked_ufo_6");
			for (int i = 0; i < unlockedUFOS.Length; i++) {
				if(unlockedUFOS[i].Equals(UFO_6_TAG)){
					UFOS[selectedUFOIndex].GetComponent<Image>().sprite = Resources.Load<Sprite> ("Sprites/UFOs/ufo_6");
				}
			}
			break;
			case 6:
			UFOS[selectedUFOIndex].GetComponent<Image>().sprite = Resources.Load<Sprite> ("Sprites/UFOs/locked_ufo_7");
			for (int i = 0; i < unlockedUFOS.Length; i++) {
				if(unlockedUFOS[i].Equals(UFO_7_TAG)){
					UFOS[selectedUFOIndex].GetComponent<Image>().sprite = Resources.Load<Sprite> ("Sprites/UFOs/ufo_7");
				}
			}
			break;
			case 7:
			UFOS[selectedUFOIndex].GetComponent<Image>().sprite = Resources.Load<Sprite> ("Sprites/UFOs/locked_ufo_8");
			for (int i = 0; i < unlockedUFOS.Length; i++) {
				if(unlockedUFOS[i].Equals(UFO_8_TAG)){
					UFOS[selectedUFOIndex].GetComponent<Image>().sprite = Resources.Load<Sprite> ("Sprites/UFOs/ufo_8");
				}
			}
			break;
			default:
			UFOS[selectedUFOIndex].GetComponent<Image>().sprite = Resources.Load<Sprite> ("Sprites/UFOs/locked_ufo_1");
			for (int i = 0; i < unlockedUFOS.Length; i++) {
				if(unlockedUFOS[i].Equals(UFO_1_TAG)){
					UFOS[selectedUFOIndex].GetComponent<Image>().sprite = Resources.Load<Sprite> ("Sprites/UFOs/ufo_1");
				}
			}
			break;
		}
	}

	/// <summary>
	/// Commits the browsed UFO as the chosen one; quitShop then persists it.
	/// </summary>
	public void selectUFO(){
		shopSelectedUFO = getUFOTagFromIndex ();
		quitShop ();
	}

	/// <summary>
	/// Re-reads saved state each time, so browsing starts at the chosen UFO; the index must be
	/// derived before display and button checks read it.
	/// </summary>
	public void showUFOs(){
		getSelectedUFO ();
		getUnlockedUFOs ();
		getIndexFromSelectedUFOTag ();
		showSelectedUFO ();
		checkButtonsVisibility ();
	}

	public void hideUFOs(){
		for (int i = 0; i < UFOS.Length; i++) {
			UFOS [i].SetActive (false);
		}
	}

	/// <summary>
	/// The sprite is refreshed for the new index before the object is shown and the buttons
	/// recomputed.
	/// </summary>
	public void showPreviousUFO(){
		selectedUFOIndex--;
		changeSelectedUFOTag ();
		showSelectedUFO ();
		checkButtonsVisibility ();
	}

	public void showNextUFO(){
		selectedUFOIndex++;
		changeSelectedUFOTag ();
		showSelectedUFO ();
		checkButtonsVisibility ();
	}

	/// <summary>
	/// Unlocks the browsed UFO into the first empty slot. UFO2 costs nothing and opens a page, in
	/// the native app when its package is installed; every other UFO needs at least UFO_PRICE
	/// coins, which are deducted and saved before the slot is filled. Example: 250 coins buys one
	/// and leaves 150; 99 coins does nothing.
	/// </summary>
	public void unlockUFO(){
		string currentShowedUFO = getUFOTagFromIndex ();
		// Reads the balance from PlayerPrefs so the check uses the latest saved value.
		currentShopCoinCounter = PlayerPrefs.GetInt (PLAYER_PREFS_SAVED_COINS_KEY);

		if (currentShowedUFO.Equals (UFO_2_TAG)) {

			bool isUnlocked = false;

			if (checkPackageAppIsPresent ("com.facebook.katana")) {
				Application.OpenURL ("fb://page/1000000000000001");
			} else {
				Application.OpenURL ("https://www.facebook.com/examplestudio");
			}

			// isUnlocked keeps later empty slots from being filled, so only one slot is taken.
			for (int i = 0; i < unlockedUFOS.Length; i++) {
				if(unlockedUFOS[i].Equals(string.Empty) && !isUnlocked){
					unlockedUFOS[i] = currentShowedUFO;
					changeSelectedUFOTag ();
					checkButtonsVisibility ();
					isUnlocked = true;
				}
			}

		}else if(currentShopCoinCounter >= UFO_PRICE){

			bool isUnlocked = false;

			reduceShopCoins (UFO_PRICE);
			saveCoins ();

			// The purchase sound plays only when the GameManager sound setting is on.
			if (GameObject.Find ("GameManager").GetComponent<GameManager> ().getIsSoundEnabled ()) {
				GetComponent<AudioSource> ().Play ();
			}

			for (int i = 0; i < unlockedUFOS.Length; i++) {
				if(unlockedUFOS[i].Equals(string.Empty) && !isUnlocked){
					unlockedUFOS[i] = currentShowedUFO;
					changeSelectedUFOTag ();
					checkButtonsVisibility ();
					isUnlocked = true;
				}
			}
		}
	}

	/// <summary>
	/// Asks the Android PackageManager of the current Unity activity for installed packages through
	/// JNI and returns true on the first packageName for which CompareTo gives zero.
	/// </summary>
	bool checkPackageAppIsPresent(string package) {
		using AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		using AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		using AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager");

		using AndroidJavaObject installedPackages = packageManager.Call<AndroidJavaObject>("getInstalledPackages",0);
		int size = installedPackages.Call<int>("size");
		for (int i =0; i < size; i++) {
			using AndroidJavaObject packageInfo = installedPackages.Call<AndroidJavaObject>("get",i);
			string packageName = packageInfo.Get<string>("packageName");
			if (packageName.CompareTo(package)==0) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Subtracts without a lower bound and refreshes the on-screen count; unlockUFO checks the
	/// balance before calling and then saves, while this method itself neither checks nor persists.
	/// </summary>
	public void reduceShopCoins(int quantity){
		currentShopCoinCounter -= quantity;
		availableShopCoinsText.GetComponent<Text> ().text = string.Empty + currentShopCoinCounter;
	}

	/// <summary>
	/// Saves before handing control to the main menu through the object named GameManager.
	/// </summary>
	public void quitShop(){
		saveSelectedUFO ();
		GameObject.Find ("GameManager").GetComponent<GameManager> ().showMainMenuFromShop ();
	}
}
