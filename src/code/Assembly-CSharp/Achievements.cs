/// <summary>
/// Maps each achievement name to a fixed integer. The values are not consecutive, so any code that
/// casts to or from int relies on these exact numbers.
/// </summary>
public enum Achievements
{
	ten_killstyle_bonus = 896002,
	unlock_all_levels = 896022,
	kill_20_victims = 896032,
	improve_score = 896052,
	hundred_lights = 896062,
	all_lights_off = 896082,
	only_creeping = 896092,
	bump_into_victims = 896102,
	appear_infront_victims = 896112,
	kill_all_victimtypes = 896132,
	kill_sluts = 896152,
	kill_stoners = 896182,
	kill_goths = 896202,
	highrating_highschool = 896212,
	highrating_fratparty = 896222,
	highrating_gym = 896242,
	highrating_mansion = 896252,
	highrating_all_levels = 896272,
	highrating_theater = 918952,
	highrating_policestation = 918962
}
