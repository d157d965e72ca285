/// <summary>
/// An air or sea route between two countries. Traffic builds up at the route frequency every turn;
/// each time currentTime passes 1 a vehicle leaves (see Country.GameUpdate). forward picks the
/// direction of the next departure: source to destination when true.
/// </summary>
public class TravelRoute
{
	public Country source;

	public Country destination;

	/// <summary>
	/// Departures per turn, e.g. 0.25 gives one vehicle about every fourth turn.
	/// </summary>
	public float frequency;

	/// <summary>
	/// Travel built up towards the next departure; a vehicle leaves when it reaches 1.
	/// </summary>
	public float currentTime;

	public bool forward;

	/// <summary>
	/// False until the first update gives the route its random start time and direction.
	/// </summary>
	public bool initialised;

	public TravelRoute(float frequency)
	{
		this.frequency = frequency;
		forward = true;
	}
}
