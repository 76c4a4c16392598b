// A replacement for the mplrun runtime that compiled programs link against: functions, lists,
// errors and Booleans (Mpl.Run), ranges (Mpl) and range lookup (Efi).
using System;
using System.Reflection;

namespace Mpl.Run {
public delegate R F<R, A>(A a);
public delegate R F<R, A, B>(A a, B b);
public delegate R F<R, A, B, C>(A a, B b, C c);
public delegate R F<R, A, B, C, D>(A a, B b, C c, D d);

/// <summary>
/// A function of a fixed arity. Fewer arguments give a function that waits for the rest; more
/// apply the result to the rest.
/// </summary>
public abstract class Function(int arity) {
   internal readonly int Arity = arity;
   protected abstract object Invoke(object[] args);
   internal object Apply(object[] args) {
      if (args.Length < Arity) return new Partial(this, args);
      object result = Invoke(args[..Arity]);
      return args.Length == Arity ? result : ((Function)result).Apply(args[Arity..]);
   }
   protected static object Run(Delegate f, object[] args) =>
      f.Method.Invoke(f.Target, BindingFlags.DoNotWrapExceptions, null, args, null);
   public R Call_1<R, A>(A a) => (R)Apply([a]);
   public R Call_2<R, A, B>(A a, B b) => (R)Apply([a, b]);
   public R Call_3<R, A, B, C>(A a, B b, C c) => (R)Apply([a, b, c]);
}

class Partial(Function f, object[] given) : Function(f.Arity - given.Length) {
   protected override object Invoke(object[] args) => f.Apply([.. given, .. args]);
}

public class StaticFunction(Delegate f, int arity) : Function(arity) {
   protected override object Invoke(object[] args) => Run(f, args);
}

/// <summary>The delegate with its first argument bound; arity counts the bound argument.</summary>
public class Fn_clo<T>(Delegate f, T first, int arity) : Function(arity - 1) {
   protected override object Invoke(object[] args) => Run(f, [first, .. args]);
}

public class AppException(string message) : Exception(message) {
   /// <summary>The position of the argument that failed, 0 when none is given.</summary>
   public uint Position;
   public static object Raise(string message) => throw new AppException(message);
   public static object Raise(string message, uint position) => throw new AppException(message) { Position = position };
}

public class ListNode(object head, object tail) {
   public object Field1 = head;
   public object Field2 = tail;
}

public static class DynamicType {
   public static string MplConcat3(object a, object b, object c) => string.Concat(a, b, c);
}

public static class Primitive {
   public static object and_ref(object a, object b) => a != null && b != null ? True.singleton : null;
   public static object or_ref(object a, object b) => a != null || b != null ? True.singleton : null;
}
}

namespace Mpl {
/// <summary>The Boolean true; false is null.</summary>
public sealed class True {
   public static readonly True singleton = new();
}

/// <summary>start, step, count, last value (a NumVal) and integral flag (a Boolean).</summary>
public class Range(double start, double step, int count, object last, object integral) {
   public double Field1 = start;
   public double Field2 = step;
   public int Field3 = count;
   public object Field4 = last;
   public object Field5 = integral;
}
}

namespace Efi {
public static class Core {
   public static Mpl.Range as_range(object value) => value as Mpl.Range;
}
}
