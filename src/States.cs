/// <summary>
/// The global game state. Buttons match (int)State against statesActiveIn, so Playing must stay 3
/// and CodeBox 12.
/// </summary>
public enum States {
	BlockingAnimation, BetweenGames, Paused, Playing = 3, DialogBox, NewGameDialog, EndGameDialog, ScoresDialog, GameOver, Won, CodeBox = 12
}
