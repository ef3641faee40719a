/*
 * Models an element whose box is two corner points (X1,Y1) and (X2,Y2) in any order. The
 * extensions turn these into left/top/right/bottom with Min and Max, so width and height are never
 * negative. The generic subclass adds a parent link and a page accessor that are left out of JSON,
 * so back-references must be rebuilt through BackreferenceChildren after loading.
 */
using System.Runtime.Serialization;
using System.Text.Json.Serialization;

namespace SolriNix.GALRERA.TextAndPosition;

[DataContract]
public class ElementWithPosition
{
	[DataMember]
	public int Idx { get; set; }

	[DataMember]
	public float X1 { get; set; }

	[DataMember]
	public float Y1 { get; set; }

	[DataMember]
	public float X2 { get; set; }

	[DataMember]
	public float Y2 { get; set; }
}

public static class ElementWithPositionExtensions
{
	public static float Left(this ElementWithPosition self) => Math.Min(self.X1, self.X2);
	
	public static float Top(this ElementWithPosition self) => Math.Min(self.Y1, self.Y2);
	
	public static float Right(this ElementWithPosition self) => Math.Max(self.X1, self.X2);

	public static float Bottom(this ElementWithPosition self) => Math.Max(self.Y1, self.Y2);

	public static float EffectiveWidth(this ElementWithPosition self) => self.Right() - self.Left();

	public static float EffectiveHeight(this ElementWithPosition self) => self.Bottom() - self.Top();

	/// <summary>
	/// Sets this box to the union of the children's boxes and stores it normalized, so afterwards
	/// X1&lt;=X2 and Y1&lt;=Y2; e.g. children spanning x 5–10 and 8–20 give X1=5 and X2=20. With no
	/// children the box is left unchanged.
	/// </summary>
	public static void CalculateBoxByChildren(this ElementWithPosition self, IReadOnlyCollection<ElementWithPosition> children)
	{
		if (!children.Any())
			return;
		self.X1 = children.Min(Left);
		self.X2 = children.Max(Right);
		self.Y1 = children.Min(Top);
		self.Y2 = children.Max(Bottom);
	}
}



[DataContract]
public abstract class ElementWithPosition<TParent> : ElementWithPosition where TParent : class
{
	[JsonIgnore]
	[Newtonsoft.Json.JsonIgnore]
	public abstract PdfPageContentInfo? Page { get ; }
	
	[JsonIgnore]
	[Newtonsoft.Json.JsonIgnore]
	public TParent? Parent { get; set; }
	
	public virtual void BackreferenceChildren(TParent parent) => this.Parent = parent;
}
