using System.Runtime.Serialization;

namespace SolriNix.Flowwer.SDK;

/// <summary>
/// Contains the most important information on a company that has access to the API.
/// </summary>
[DataContract]
public class CompanyInfoReduced
{
	/// <summary>
	/// Gets or sets the ID of the company in Flowwer.
	/// </summary>
	[DataMember]
	public int CompanyId { get; set; }

	/// <summary>
	/// Gets or sets the name of the company.
	/// </summary>
	[DataMember]
	public string? Name { get; set; }

	/// <summary>
	/// Gets or sets the company's VAT ID.
	/// </summary>
	[DataMember]
	public string? VatId { get; set; }

	/// <summary>
	/// Gets or sets the company's fiscal code.
	/// </summary>
	[DataMember]
	public string? FiscalCode { get; set; }
}
