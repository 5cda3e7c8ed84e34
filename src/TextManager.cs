/*
 * Plays scripted dialogue rows from a spreadsheet asset one at a time in a panel, revealing each
 * row's text character by character. DisplayText sets an inclusive row range on the sheet that
 * Awake picked from the scene name, then calls NextText. NextText runs the row's method, sets the
 * speaker styling and the localized text, and starts the reveal. Update then lengthens the visible
 * prefix each tick and bumps textNo when the row is complete. Calling NextText again either
 * finishes the current row at once or loads the next one, and it closes the panel past endNo or on
 * an empty row.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextManager : SingletonMonoBehaviour<TextManager> {

	// --------------------Inspector上で設定する。--------------------
	public Entity_Novel NovelFile;
	
	[Header ("ゲームオブジェクト")]
	public GameObject NovelPanel;
	public GameObject NovelName_satoko;
	public GameObject NovelName_god;
	public GameObject NovelArrow;
	
	[Header ("UIオブジェクト")]
	public Text NovelText;
	public Image NovelBackground;

	[Header ("スプライト")]
	public Sprite God_BG;
	public Sprite Satoko_BG;
	public Sprite Other_BG;

	/// <summary>
	/// startNo is the first row of the current range; NextText skips the advance sound only on that
	/// row.
	/// </summary>
	[Header ("可変データ")]
	[ReadOnly]
	public int startNo;
	/// <summary>
	/// Row being shown or about to be loaded; Update increments it when a row finishes revealing,
	/// so after the last row it equals endNo + 1.
	/// </summary>
	[ReadOnly]
	public int textNo;
	[ReadOnly]
	public int endNo;
	[ReadOnly]
	public string nextName;
	[ReadOnly]
	public string nextText;
	[ReadOnly]
	public string nextMethod;

	/// <summary>
	/// Number of characters of nextText currently visible, used as the Substring length.
	/// </summary>
	[ReadOnly]
	public int textLength;
	[ReadOnly]
	public bool IsShowingText = false;
	private float timer;

	[Header ("設定データ")]
	public int sheetNo;

	[Header ("フォント")]
	public Font foreignFont;
	/// <summary>
	/// Seconds between revealed characters; Start lowers it for English, and at most one character
	/// is added per frame however small it is.
	/// </summary>
	private float textSpeed = 0.04f;

	void Awake(){
		// Selects the sheet by scene name; any other scene keeps the Inspector value of sheetNo.
		if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Tutorial") {
			sheetNo = 0;
		}else if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Main"){
			sheetNo = 1;
		}else if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Shop"){
			sheetNo = 2;
		}
		NovelPanel.SetActive (false);
	}

	void Start(){
		// 言語毎にフォント変更
		var novelText = NovelText.GetComponent<Text>();
		switch (PlayerPrefs.GetInt ("KEY_LANGUAGE")) {
		case (int)Constant.Language.en:
			textSpeed = 0.01f;
			
			novelText.font = foreignFont;
			novelText.fontSize = 30;
			novelText.lineSpacing = 0.8f;
			NovelText.GetComponent<LetterSpacing> ().spacing = 0.0f;
			break;
		case (int)Constant.Language.tw:
		case (int)Constant.Language.cn:
			novelText.font = foreignFont;
			novelText.resizeTextMaxSize = 34;
			novelText.lineSpacing = 0.84f;
			break;
		}
	}

	void Update(){
		if (IsShowingText) {
			timer += Time.deltaTime;
			if(timer > textSpeed) {
				textLength++;
				// Example: for nextText "abc" successive ticks show "a", "ab", "abc", and at
				// textLength 3 the row completes.
				NovelText.text = nextText.Substring(0, textLength);
				timer = 0;
				//全部のテキストが表示されたら, フラグをオフにし, 会話送りカーソルを表示
				if (textLength >= nextText.Length) {
					// The tutorial speaker gets no continue arrow.
					if(nextName != "tutorial"){
						NovelArrow.SetActive(true);	
					}
					IsShowingText = false;
					textNo++;
				}
			}
		}
	}

	public void DisplayText(int _start, int _end) {
		startNo = _start;
		textNo = _start;
		endNo = _end;
		NovelPanel.SetActive(true);
		NextText();
	}

	public void NextText(){
		// 次の行があれば
		if(textNo < endNo + 1){
			NovelArrow.SetActive(false);
			iTween.MoveBy(NovelArrow, iTween.Hash("y", -0.03f, "easeType", "easeOutQuad", "loopType", "pingPong", "Time", 0.35f));

			if(!IsShowingText){
				//メッセージ送りの効果音
				if (textNo != startNo) {
					SoundManager.Instance.PlaySE(SoundManager.Instance.SE_sendMessage);
				}

				NovelText.text = string.Empty;

				// 心情等に合わせて、イベント実行
				nextMethod = NovelFile.sheets[sheetNo].list[textNo].Method;
				if(nextMethod != string.Empty){
					// SendMessage calls a method of that name on this GameObject's components
					// before the row's text is set.
					SendMessage(nextMethod);
				}

				nextName = NovelFile.sheets[sheetNo].list[textNo].Name;
				ChangeNovelName();

				switch (PlayerPrefs.GetInt ("KEY_LANGUAGE")) {
				case (int)Constant.Language.ja:
					nextText = NovelFile.sheets[sheetNo].list[textNo].Lang_Ja;
					break;
				case (int)Constant.Language.en:
					nextText = NovelFile.sheets[sheetNo].list[textNo].Lang_En;
					break;
				case (int)Constant.Language.tw:
					nextText = NovelFile.sheets[sheetNo].list[textNo].Lang_Tw;
					break;
				case (int)Constant.Language.cn:
					nextText = NovelFile.sheets[sheetNo].list[textNo].Lang_Cn;
					break;
				// An unset or unknown language key falls back to the device language, with English
				// as the last resort.
				default:
					if(Application.systemLanguage == SystemLanguage.Japanese){
						nextText = NovelFile.sheets[sheetNo].list[textNo].Lang_Ja;
					}else if(Application.systemLanguage == SystemLanguage.ChineseTraditional){
						nextText = NovelFile.sheets[sheetNo].list[textNo].Lang_Tw;
					}else if(Application.systemLanguage == SystemLanguage.ChineseSimplified){
						nextText = NovelFile.sheets[sheetNo].list[textNo].Lang_Cn;
					}else{
						nextText = NovelFile.sheets[sheetNo].list[textNo].Lang_En;
					}
					break;
				}

				// Box position 2 for the tutorial speaker, 1 for the three named speakers, 0 for
				// everyone else.
				if(nextName == "tutorial"){
					TextPos(2);
				}else if (nextName == "サトコ" || nextName == "神ぽっくる" || nextName == "？？？？") {
					TextPos(1);
				}else {
					TextPos(0);
				}
				// An empty text cell ends the dialogue rather than showing a blank box.
				if (nextText == string.Empty) {
					CloseText ();
				}else{
					textLength = 0;
					if(nextName == "tutorial"){
						// Tutorial rows start one character short, so the next tick shows the
						// whole line at once.
						textLength = nextText.Length - 1;
					}
					IsShowingText = true;
				}
			}else{
				// A press during a reveal skips to its end; the next tick adds the last character,
				// and the following row needs another call.
				textLength = nextText.Length - 1;
			};
		}else{
			CloseText ();
		}
	}

	public void TextPos(int boxPosition){
		// 吹出し位置調整
		switch (boxPosition) {
		case 0:
			NovelPanel.transform.FindChild ("NovelBox").transform.localPosition = new Vector3 (0, 0, 0);
			break;
		case 1:
			NovelPanel.transform.FindChild ("NovelBox").transform.localPosition = new Vector3 (0, -230, 0);
			break;
		case 2:
			NovelPanel.transform.FindChild ("NovelBox").transform.localPosition = new Vector3 (0, 230, 0);
			break;
		}
	}

	private void ChangeNovelName() {
		if (nextName == "サトコ") {
			NovelName_satoko.SetActive(true);
			NovelName_god.SetActive(false);
			NovelBackground.sprite = Satoko_BG;
		}else if (nextName == "神ぽっくる"){
			NovelName_satoko.SetActive(false);
			NovelName_god.SetActive(true);
			NovelBackground.sprite = God_BG;
		}else if (nextName == "？？？？"){
			NovelName_satoko.SetActive(false);
			NovelName_god.SetActive(false);
			NovelBackground.sprite = God_BG;
		}else{
			NovelName_satoko.SetActive(false);
			NovelName_god.SetActive(false);
			NovelBackground.sprite = Other_BG;
		}
	}

	private void CloseText(){
		textLength = 0;
		textNo = 0;
		endNo = 0;
		NovelPanel.SetActive(false);
	}

	/// <summary>
	/// Shows an arbitrary string with the god styling and the lower box position, outside the sheet
	/// and its range; it does nothing while a reveal is running.
	/// </summary>
	public void DirectDeisplayText(string text) {
		if (text != string.Empty) {
			NovelPanel.SetActive(true);
			if (!IsShowingText) {
				NovelText.text = string.Empty;
				nextName = "神ぽっくる";
				ChangeNovelName();
				nextText = text;
				TextPos(1);
				if (nextText == string.Empty) {
					CloseText ();
				}else{
					textLength = 0;
					if(nextName == "tutorial"){
						textLength = nextText.Length - 1;
					}
					IsShowingText = true;
				}
			};
		}
	}
}
