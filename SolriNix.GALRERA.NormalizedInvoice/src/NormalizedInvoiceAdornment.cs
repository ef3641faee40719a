namespace SolriNix.GALRERA.NormalizedInvoice;

/// <summary>
/// Layout extras for rendering the invoice; every member is optional and may stay null.
/// </summary>
public class NormalizedInvoiceAdornment
{
  /// <summary>
  /// Logo left top e.g. for alignments main logo
  /// </summary>
  public byte[] LogoLeft {get;set;}
  
  /// <summary>
  /// Logo on top (in body invoice) right (background signet)
  /// </summary>
  public byte[] LogoRight {get;set;}
  
  /// <summary>
  /// Sizes and background colour channels of the logo area; null leaves the renderer's default in
  /// place.
  /// </summary>
  public int? LogoContainerHeight { get; set; }
  public int? LogoPaddingY { get; set; }
  public int? LogoBgRed{ get; set; }
  public int? LogoBgGreen{ get; set; }
  public int? LogoBgBlue{ get; set; }
  
  public string IntroText {get;set;}
  public string OutroText {get;set;}
  public string FootNotes {get;set;}
  
  public string[] FooterCols {get;set;}

}
