/*
 * Runs a save-slot screen: player names are kept as one comma-joined string under KeyPlayerList,
 * and each player's game data is kept under that player's own name. The slot buttons, labels and
 * action buttons are refreshed from that list and the selected index. OnStart loads the list and
 * selects its last entry. The create and delete handlers change the list and then save it, while
 * loading stores the current game, reads the chosen one and opens the play scene.
 */
using System.Collections.Generic;
using System.Linq;
using BrideRia;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SwitchPlayerScene : BaseScene
{
	public List<Button> btnPlayers;
	public List<Text> textPlayers;
	public Text textSelected;
	public Button btnDelete;
	public Button btnLoad;
	public Button btnCreate;
	public GameObject goCreatePlayer;
	public GameObject goLogin;

	private const string KeyPlayerList = "KeyPlayerList";
	private List<string> _players;
	/// <summary>
	/// -1 means no selection; UpdateSelectedIndex keeps the label and buttons in step with it.
	/// </summary>
	private int _selectedIndex = -1;

	public override void OnStart ()
	{
		base.OnStart();
		_players = new List<string> ();

		LoadData ();

		var selectedIndex = _players.Count - 1;

		UpdateSelectedIndex (selectedIndex);
	}

	void UpdateButtonStatus()
	{
		for (var i = 0; i < btnPlayers.Count; i++) {
			var btn = btnPlayers [i];
			// Slots beyond the saved players are disabled and show "---".
			btn.interactable = i < _players.Count;
			var textPlayer = textPlayers[i];
			textPlayer.text = i >= _players.Count ? "---" : _players [i];
		}

		btnDelete.interactable = _selectedIndex >= 0;
		btnLoad.interactable = _selectedIndex >= 0;
		// Creation needs a free slot: with 4 buttons and 4 players it is disabled.
		btnCreate.interactable = btnPlayers.Count > _players.Count;
	}

	void UpdateSelectedIndex (int index)
	{
		_selectedIndex = index;

		if (_selectedIndex >= 0) {
			textSelected.text = _players [_selectedIndex];
		} else {
			textSelected.text = "---";
		}

		UpdateButtonStatus ();
	}

	void DeletePlayer()
	{
		if (_selectedIndex < 0 || _selectedIndex >= _players.Count) {
			Debug.LogError (">>> Error: Current Selected Player index Error !");
			return;
		}

		var key = _players [_selectedIndex];

		ObscuredPrefs.DeleteKey (key);
		_players.Remove (key);

		// After removal nothing is selected, so Delete and Load are disabled.
		UpdateSelectedIndex (-1);
	}

	void LoadPlayer()
	{
		var playerName = _players [_selectedIndex];
		// The outgoing player's game is kept under its name, where switching back reads it.
		ObscuredPrefs.SetString (Escape.Game.player.Name, ((Escape.Game)Escape.Game.instance).dumpJson ().ToString ());

		var loader = new DataLoader ();
		// The callback applies the loaded data, renames the current player and then switches to
		// the play scene, so the scene change waits on the callback.
		loader.LoadDataOfPlayer (playerName,(JSONObject json) => {

			var game = (Escape.Game)Escape.Game.instance;
			game.loadJson (json);
			Escape.Game.player.Name = playerName;

			SceneManager.LoadScene (typeof(PlayScene).Name);
		});
	}

	void CreatePlayer()
	{
		// The key comes from the current count, raised past any key still in the list, so after a
		// deletion it matches none: with "Player0" and "Player2" saved, the new key is "Player3".
		var index = _players.Count;
		while (_players.Contains ("Player" + index)) {
			index++;
		}
		var key = "Player" + index;

		_players.Add (key);

		_selectedIndex = _players.Count - 1;

		// remove
		ObscuredPrefs.DeleteKey (key);

		LoadPlayer ();
	}

	void LoadData()
	{
		var s = ObscuredPrefs.GetString (KeyPlayerList);

		if (!string.IsNullOrEmpty (s)) {
			// With no saved string the empty list from OnStart stays, and OnStart then selects
			// index -1.
			_players = s.Split (',').ToList ();
		}
	}

	void SaveData()
	{
		var s = string.Join (",", _players.ToArray ());
		Debug.Log (s);
		ObscuredPrefs.SetString (KeyPlayerList, s);
	}

	public void OnPlayerSelected(int index)
	{
		UpdateSelectedIndex (index);
	}

	public void OnCreatePlayerButton()
	{
		CreatePlayer ();
		SaveData ();
	}

	public void OnDeletePlayerButton()
	{
		DeletePlayer ();
		SaveData ();
	}

	public void OnLoadPlayerButton()
	{
		LoadPlayer ();
	}

	public void OnBtnGSLogin()
	{
		goLogin.SetActive (true);
	}

	public void OnBtnGSRegister()
	{
		goCreatePlayer.SetActive (true);
	}
}
