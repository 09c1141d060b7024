public enum GameState {
	Play,
	Pause,
	End
}
