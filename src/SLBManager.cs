/*
 * Runs the sign-in and leaderboard screens for local profiles kept in PlayerPrefs. Profile names
 * are stored as one string under "PlayerNames", with each name followed by '~'. Each profile's
 * best score is stored under "HiScore" plus that name's index in the list. The Show methods enable
 * the dedicated camera, set its culling mask to a single layer and toggle item groups. Presses
 * from SLBUI_Buttons then reach the row or play handlers, which hand control to GameGUIFSM.
 * NamesListString is a shared cache: GetProfileNames refreshes it and AddProfileName extends it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

/// <summary>
/// Pairs a profile name with its stored score so the leaderboard can sort them.
/// </summary>
public class Player {
	
	public Player(string name,int score){
		this.Name=name;
		this.Score=score;
	}
	
	public string Name {get;set;}
	public int Score {get;set;}

}


public class SLBManager : MonoBehaviour {
	


	public Camera SLBCamera_Ref;
	public Camera UICamera_Ref;
	public GameObject[] SignInItemsList;
	public GameObject[] LeaderBoardItemsList;
	public GameGUIFSM fsm;
	public GameObject[] PlayersListItems;
	public GameObject MewPlayerItems;
	
	public GameObject GlowUi;
	
	/// <summary>
	/// Each Split replaces this array, so its length follows the stored string rather than staying
	/// at 10.
	/// </summary>
	string[] NamesList=new string[10];
	List<Player> Playerlst=new List<Player>();
	
	public GameObject PlayItem;
	public NewPlayernNameInputHandler NewPlayernNameInputHandler_ref;
	public TextMesh ValidateMessageText;
	
	public GameObject[] LeaderBoardPlayersList;
	public TextMesh[] LeaderBoardPlayersText;
	public TextMesh[] LeaderBoardScoresText;
	
	string NamesListString;
	/// <summary>
	/// Index of the chosen profile in the stored list, which selects its HiScore key. It is static,
	/// so the choice outlives this component.
	/// </summary>
	public static int PlayerId=0;
	public static string PlayerName;

	public GameObject SelectTextAtPlayersList;
	int PlayerProfilesCount=0;

	int[] MaxScore=new int[10];
	// Use this for initialization
	void Start () {
		// The sign-in camera stays off until one of the Show methods enables it.
		SLBCamera_Ref.enabled=false;
		
		Debug.Log(SLBCamera_Ref.cullingMask);
	}
	
	
	public void ShowSignInScreen(){
		// Sets the culling mask so the camera renders only objects on layer 24.
		SLBCamera_Ref.cullingMask=1<<24;
		CamControl(false,true);
		ShowHideLeaderBoardItems(false);
		ShowHideSignInItems(true);
		showPlayersAlreadyInListtoChoose();
	}
	
	public void ShowLeaderBoardScreen(){
		SLBCamera_Ref.cullingMask=1<<26;
		CamControl(false,true);
		ShowHideLeaderBoardItems(true);
		ShowHideSignInItems(false);
		ShowLaederBoardPlayerSortHighScore();
	}

	void ShowLaederBoardPlayerSortHighScore(){
		
		NamesListString=GetProfileNames();
		Debug.Log(NamesListString);
		if (NamesListString==null) {
			return;
		}
		
		// A stored string such as "Ann~Bob~" splits into Ann, Bob and a trailing empty entry. The
		// loop skips the empty entry, and index i still matches each name's HiScore key.
		NamesList=NamesListString.Split('~');
		Playerlst.Clear();
		
		for (int i = 0; i < NamesList.Length; i++) {
			if(NamesList[i]!=System.String.Empty){
				Playerlst.Add(new Player(NamesList[i],PlayerPrefs.GetInt("HiScore"+i)));
			}
		}
		
		// Sorts by higher score first, with equal scores ordered by name. For example, 500 comes
		// before 300, and Ann at 400 comes before Bob at 400.
		Playerlst.Sort(delegate(Player x, Player y) {
			
			int temp=y.Score.CompareTo(x.Score);
			
			if(temp==0) {
				temp=x.Name.CompareTo(y.Name);
			}
			return temp;
		});
		
		// Rows are filled from the top; any rows past Playerlst.Count keep whatever state they
		// already had.
		for (int i=0; i<Playerlst.Count; i++) {
			LeaderBoardPlayersList[i].SetActive(true);
			LeaderBoardPlayersText[i].text=Playerlst[i].Name;
			LeaderBoardScoresText[i].text=Playerlst[i].Score+" m";
		}
	}
	
	/// <summary>
	/// Counts each score text up from zero, adding a random 15 to 39 per frame, while the first
	/// counter is below MaxScore[0]. A text whose counter has reached its MaxScore shows that
	/// maximum instead.
	/// </summary>
	IEnumerator ScoreMeter(){
		yield return null;
		int tempMax=MaxScore[0];
		int tempCurr=0;
		int[] tempCurrArr=new int[10];
		while (tempCurr<tempMax) 
		{
			for(int i=0;i<MaxScore.Length;++i){
				if(tempCurrArr[i]<MaxScore[i])
				{
					LeaderBoardScoresText[i].text=tempCurrArr[i] +" m";
					tempCurrArr[i]+=Random.Range(15,40);
				}
				else 
				{
					LeaderBoardScoresText[i].text=MaxScore[i] +" m";
				}
			}
			yield return new WaitForEndOfFrame();
		}
		for(int i=0;i<MaxScore.Length;++i){
			LeaderBoardScoresText[i].text=tempCurrArr[i] +" m";
		}
		
	}
	
	/// <summary>
	/// With no stored names, only row 0 is shown, labelled "New Player". Otherwise row i shows name
	/// i. When there are fewer than ten profiles, a shrunken "New Player" row is added: at index
	/// count+1 if the count is below 9, otherwise at index count.
	/// </summary>
	void showPlayersAlreadyInListtoChoose(){
		
		NamesListString=GetProfileNames();
		Debug.Log(NamesListString);
		if (NamesListString==null) {
			PlayersListItems[0].SetActive(true);
			PlayersListItems[0].transform.GetChild(0).GetComponent<TextMesh>().text="New Player";
			
			
		}else{
			NamesList=NamesListString.Split('~');
			
			foreach (var i in NamesList) {
				if(i!=System.String.Empty)
					Debug.Log("Name Is"+i);
			}
			
			PlayerProfilesCount=0;
			for (int i = 0; i < NamesList.Length; i++) {
				if(NamesList[i]!=System.String.Empty){
					PlayerProfilesCount++;
					PlayersListItems[i].SetActive(true);
					PlayersListItems[i].transform.GetChild(0).GetComponent<TextMesh>().text=NamesList[i];
				}
				
				
			}
			
			if(PlayerProfilesCount<10){
				if (PlayerProfilesCount<9) {
					PlayersListItems[PlayerProfilesCount+1].SetActive(true);
					PlayersListItems[PlayerProfilesCount+1].transform.GetChild(0).GetComponent<TextMesh>().text="New Player";
					PlayersListItems[PlayerProfilesCount+1].transform.localScale=new Vector3(0.75f,0.5f,0.5f);
				}else{
					PlayersListItems[PlayerProfilesCount].SetActive(true);
					PlayersListItems[PlayerProfilesCount].transform.GetChild(0).GetComponent<TextMesh>().text="New Player";
					PlayersListItems[PlayerProfilesCount].transform.localScale=new Vector3(0.75f,0.5f,0.5f);
				}
			}
			
		}
		// Blinks the selection prompt every half second until PlayuerListUIButtonHitEvent cancels
		// it.
		InvokeRepeating("BlinkGameObject",0.1f,0.5f);
	}
	
	void BlinkGameObject(){
		if (SelectTextAtPlayersList.activeSelf) {
			SelectTextAtPlayersList.SetActive(false);
		}else{
			SelectTextAtPlayersList.SetActive(true);
		}
		
	}
	
	string GeList(){
		if (PlayerPrefs.HasKey("PlayerNames")) {
			return "Player Names";
		}else{
			return null;
		}
	}
	
	void ShowHideSignInItems(bool visibleValue){
		foreach(var items in SignInItemsList){
			items.SetActive(visibleValue);
		}
	}
	
	void ShowHideLeaderBoardItems(bool visibleValue){
		foreach(var items in LeaderBoardItemsList){
			items.SetActive(visibleValue);
		}
	}
	
	public void CamControl(bool UiCam,bool SLBCam)
	{
		UICamera_Ref.enabled=UiCam;
		SLBCamera_Ref.enabled=SLBCam;
		
	}
	
	/// <summary>
	/// Row text of exactly "New Player" opens the name-entry items and switches the camera to layer
	/// 25. Any other text selects that profile together with its row index.
	/// </summary>
	public void PlayuerListUIButtonHitEvent(string name,int id){
		CancelInvoke("BlinkGameObject");
		SelectTextAtPlayersList.SetActive(true);
		if (name=="New Player") {
			Debug.Log("New Player Screen");
			MewPlayerItems.SetActive(true);
			SLBCamera_Ref.cullingMask=1<<25;
		}else{
			PlayerName=name;
			PlayItem.SetActive(true);
			PlayerId=id;
		}
	}
	
	/// <summary>
	/// Rejects names containing the '~' separator, names with no Latin letter, the placeholder
	/// "Name", the list's label "New Player", and names already stored. A name that passes is
	/// saved at once.
	/// </summary>
	bool ValidateName(string Name){
		Debug.Log("Name Entered is :"+Name);
		if (Regex.IsMatch(Name, "~")) {
			ValidateMessageText.gameObject.SetActive(true);
			StartCoroutine(NameValidatedReplyMessage());
			ValidateMessageText.text="Tilda Not Supported";
			return false;
		}else if(!Regex.IsMatch(Name, @"[a-zA-Z]")){
			ValidateMessageText.gameObject.SetActive(true);
			StartCoroutine(NameValidatedReplyMessage());
			ValidateMessageText.text="Enter Valid Name";
			return false;
		}else if(Name=="Name"||Name=="New Player"){
			ValidateMessageText.gameObject.SetActive(true);
			StartCoroutine(NameValidatedReplyMessage());
			ValidateMessageText.text="Not Valid Name";
			return false;
		}
		else{
			
			
			// Refreshes NamesListString from PlayerPrefs. AddProfileName below appends to this
			// cached value, so the refresh must come first.
			NamesListString=GetProfileNames();
			
			if(NamesListString!=null){
				NamesList=NamesListString.Split('~');

				for (int i = 0; i < NamesList.Length; i++) {
					// Compares trimmed names with case-sensitive, culture-aware equality, so "Ann
					// " matches "Ann" but "ann" does not.
					if(NamesList[i].Trim().Equals(Name.Trim(),System.StringComparison.CurrentCulture)){
						
						ValidateMessageText.gameObject.SetActive(true);
						StartCoroutine(NameValidatedReplyMessage());
						ValidateMessageText.text="Name Already Exists";
						return false;
					}
					
				}
				
			}
			PlayerName=Name;
			AddProfileName(Name);
			
		}
		
		return true;
	}
	
	/// <summary>
	/// Every name is saved with a trailing '~', so the stored string grows from "Ann~" to
	/// "Ann~Bob~".
	/// </summary>
	void AddProfileName(string Name){
		
		if(PlayerPrefs.HasKey("PlayerNames")){
			
			NamesListString=NamesListString+Name+"~";
			
			PlayerPrefs.SetString("PlayerNames",NamesListString);
		}else{
			Name=Name+'~';
			PlayerPrefs.SetString("PlayerNames",Name);
		}
		
	}
	
	/// <summary>
	/// Returns null if no profile has ever been stored; otherwise it also caches the string in
	/// NamesListString.
	/// </summary>
	string GetProfileNames(){
		
		
		if (PlayerPrefs.HasKey("PlayerNames")) {
			return NamesListString=PlayerPrefs.GetString("PlayerNames");
		}
		return null;
		
	}
	
	/// <summary>
	/// Toggles the message ten times at 0.25 s steps, about 2.5 s in all, then hides it.
	/// </summary>
	IEnumerator NameValidatedReplyMessage() {
		
		for(int i=0;i<10;i++){
			yield return new WaitForSeconds(0.25f);
			if(ValidateMessageText.gameObject.activeSelf){
				ValidateMessageText.gameObject.SetActive(false);
			}else{
				ValidateMessageText.gameObject.SetActive(true);
			}
			
		}
		ValidateMessageText.gameObject.SetActive(false);
		
	}
	
	
	/// <summary>
	/// The new profile's id is PlayerProfilesCount, counted when the sign-in list was last built.
	/// With "Ann~Bob~" stored, that count is 2, which is the index the appended name receives.
	/// </summary>
	public void PlayButtonPushEventByNewPlayer(){
		if(ValidateName(NewPlayernNameInputHandler_ref.nameEntered)){
			PlayerId=PlayerProfilesCount;
			Debug.Log(PlayerId);
			fsm.PlayerPrefesControl();
			MewPlayerItems.SetActive(false);
			CamControl(true,false);
			
			fsm.ShowCarSelection();
		}
	}
	
	/// <summary>
	/// Starts play for an already chosen profile, using the PlayerId and PlayerName set by a row
	/// press.
	/// </summary>
	public void PlayButtonPushEvent(){
		Debug.Log(PlayerId);
		fsm.PlayerPrefesControl();
		MewPlayerItems.SetActive(false);
		CamControl(true,false);
		
		fsm.ShowCarSelection();
	}
}
