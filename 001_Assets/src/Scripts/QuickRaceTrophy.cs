public enum QuickRaceTrophy
{
	None,
	Bronze,
	Silver,
	Gold
}
