public enum ItemType {
	Coin,
	Coin_Spring,
	Crystal,
	Crystal_Spring,
	Bomb,
	Bomb_Big,
	Bomb_Spring,
	Box,
	Enemy_01,
	Trap_Nail,
	Missile
}
