public enum PlayerMoveStatus {
	Run,
	Jump,
	DoubleJump,
	Die
}
