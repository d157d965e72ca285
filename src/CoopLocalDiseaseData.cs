using System.Runtime.InteropServices;

/// <summary>
/// The co-op local disease record (one disease in one country) shared with the native co-op
/// library "PlagueExternalCoop": CoopLocalDisease forwards its state here (mData), and
/// CoopDiseaseExternal.SetLocalDiseases registers every record pinned, so the library reads and
/// writes the fields in place (CoopLocalDiseaseExternal). Its fields are the versus record's
/// (MPLocalDiseaseData) followed by the co-op counters here, laid out in declaration order
/// with 8-byte packing, so adding, removing or reordering a field changes the memory layout the
/// library relies on; append rather than insert. As in the other co-op records, reals are doubles
/// (CoopLocalDisease reads most of them back as float), flags are int fields behind bool
/// properties, and there are no strings, so the record can be pinned. A new record is all zeros;
/// CoopLocalDisease's constructor sets the fields that must start elsewhere.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 8)]
public class CoopLocalDiseaseData : MPLocalDiseaseData
{
	/// <summary>
	/// The infected this disease controls here. A negative value is clamped to zero while the
	/// stored count is not negative, so a subtraction that overshoots leaves 0 rather than
	/// dragging the infected total down; _controlledInfected is the raw field.
	/// </summary>
	public override long controlledInfected
	{
		get
		{
			return this._controlledInfected;
		}
		set
		{
			if (this._controlledInfected >= 0L && value < 0L)
			{
				this._controlledInfected = 0L;
				return;
			}
			this._controlledInfected = value;
		}
	}

	public int infectBoostCounter;

	public int lethalBoostCounter;

	public int coopLabLocalCounter;

	public int coopLabDaysActive;
}
