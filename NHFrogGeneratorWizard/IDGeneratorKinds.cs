namespace NHFrogGeneratorWizard
{
	public enum IDGeneratorKinds
	{
		/// <summary>
		/// Kinds of id generator. The names match the generator class names apart from the unknow
		/// entry.
		/// </summary>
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
