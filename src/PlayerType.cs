public enum PlayerType {
	Hero,
	Xiaodi
}
