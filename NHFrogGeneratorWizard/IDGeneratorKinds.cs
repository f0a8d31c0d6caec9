namespace NHFrogGeneratorWizard
{
	/// <summary>
	/// Kinds of id generator. The names match the generator class names, with '_' for '.', apart
	/// from the unknow entry.
	/// </summary>
	public enum IDGeneratorKinds
	{
		unknow,
		identity,
		sequence,
		hilo,
		seqhilo,
		uuid_hex,
		uuid_string,
		guid,
		native,
		assigned,
		foreign
	}
}
