/// <summary>
/// The scenes of the game. See <see cref="RRSceneExtensions"/> for their Unity names.
/// </summary>
public enum RRScene
{
	Unknown,
	Empty,
	MainMenu,
	Garage,
	OpeningSplash,
	DevilsBridge,
	RidgeRampage,
	ImminentDeath,
	DevilsCave,
	Thundersnow,
	RagingPlateaus,
	FullSpectrumHighway,
	AmericasRuins,
}
