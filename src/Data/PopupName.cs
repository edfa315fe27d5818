namespace Com.Obdalio.Data
{
	/// <summary>
	/// Names the popups; a popup's prefab is found under Resources at "Popups/" + its name.
	/// </summary>
	public enum PopupName
	{
		ArenaMatchReadyPopup,
		ArenaPopup,
		ArenaRetirePopup,
		ArenaSelectModePopup,
		BuybackPopup,
		ChatPopup,
		ConfirmationPopup,
		CreateTablePopup,
		DailyBonusPopup,
		DailyChallengePopup,
		EndGamePopup,
		InboxPopup,
		LeaderboardPopup,
		LoadingPopup,
		LobbyPopup,
		MessagePopup,
		MoreGamePopup,
		NoConnectionPopup,
		NoMoneyPopup,
		OptionPopup,
		PlayNowPopup,
		ReportPopup,
		RoundEndPopup,
		TotemMainPopup,
		TutorialPopup,
		WaitingPopup
	}
}
