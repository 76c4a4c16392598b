/*
 * Defines small tagged wrappers around an arbitrary value, two of which also carry an integer
 * index; each ToString builds a parenthesized form from its tag and fields through nested
 * Mpl.Run.DynamicType.MplConcat3 calls.
 */
namespace McdRun;

public class Left(object value) {
   public object Value = value;
   public override string ToString() => Mpl.Run.DynamicType.MplConcat3("(Left ", Value, ")");
}

public class Right(object value) {
   public object Value = value;
   public override string ToString() => Mpl.Run.DynamicType.MplConcat3("(Right ", Value, ")");
}

public class Just(object value) {
   public object Value = value;
   public override string ToString() => Mpl.Run.DynamicType.MplConcat3("(Just ", Value, ")");
}

public class Assignment(int index, object value) {
   public int Index = index;
   public object Value = value;
   /// <summary>
   /// The index gets a trailing dollar sign first, so Index 3 gives "3$"; the inner call builds the
   /// prefix that the outer call joins with Value and the closing parenthesis.
   /// </summary>
   public override string ToString() => Mpl.Run.DynamicType.MplConcat3(Mpl.Run.DynamicType.MplConcat3("(:= ", Index + "$", " "), Value, ")");
}
public class MplVec(int index, object value) {
   public int Index = index;
   public object Value = value;
   /// <summary>
   /// Same layout as Assignment, with only the tag differing.
   /// </summary>
   public override string ToString() => Mpl.Run.DynamicType.MplConcat3(Mpl.Run.DynamicType.MplConcat3("(MplVec ", Index + "$", " "), Value, ")");
}
