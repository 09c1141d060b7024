/// <summary>
/// The figure (stage) of a hero, 1 to 3.
/// </summary>
public enum CharacterStage {
	Stage1 = 1,
	Stage2,
	Stage3
}
