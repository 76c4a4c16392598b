// A replacement for the mplrun runtime that compiled programs link against: numbers, matrices,
// iterators, units and options (Mcd).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Mpl.Run;

namespace Mcd {
/// <summary>A complex number.</summary>
public class NumVal(double re, double im) {
   public readonly double Real = re;
   public readonly double Imag = im;
   public NumVal(double re) : this(re, 0) { }
   /// <summary>A Boolean: true when the imaginary part is zero.</summary>
   public object IsPureReal => Imag == 0 ? Mpl.True.singleton : null;
   public double asReal(string message, uint position) => Imag == 0 ? Real : (double)AppException.Raise(message, position);
   public int asInt(string message, uint position) =>
      Imag == 0 && Real == Math.Truncate(Real) && Real >= int.MinValue && Real <= int.MaxValue ? (int)Real : (int)AppException.Raise(message, position);
   public static int asInt(object value) => value is NumVal number ? number.asInt("must be integer", 0) : (int)AppException.Raise("must be integer", 0);
   /// <summary>The number 1 for a non-zero flag, else 0.</summary>
   public static object ibv(int flag) => new NumVal(flag != 0 ? 1 : 0);
   public static bool GreaterThan(NumVal left, NumVal right) => left.Real > right.Real;
   public static bool GreaterEqThan(NumVal left, NumVal right) => left.Real >= right.Real;
   public static bool LessThan(NumVal left, NumVal right) => left.Real < right.Real;
   public static bool LessEqThan(NumVal left, NumVal right) => left.Real <= right.Real;
   public override bool Equals(object other) => other is NumVal number && number.Real == Real && number.Imag == Imag;
   public override int GetHashCode() => HashCode.Combine(Real, Imag);
   public override string ToString() =>
      Imag == 0 ? Real.ToString(CultureInfo.InvariantCulture) : FormattableString.Invariant($"{Real}{(Imag < 0 ? "" : "+")}{Imag}i");
}

/// <summary>A matrix of values (numbers, strings, matrices) stored column by column.</summary>
public class MatVal {
   readonly List<object> items = [];
   bool isFixed;
   public int Rows { get; private set; }
   public int Cols { get; private set; } = 1;

   /// <summary>An n-row column vector of zeros.</summary>
   public MatVal(int n) { Resize(n, 1); }
   public MatVal Fix() { isFixed = true; return this; }
   public static MatVal reserve(int capacity) { MatVal m = new(0); m.items.Capacity = capacity; return m; }
   public MatVal Push(object value) { items.Add(value); Rows++; return this; }
   public static MatVal PushRaw(MatVal m, object value) => m.Push(value);
   public MatVal Reshape(int rows, int cols) {
      if (rows * cols != items.Count) AppException.Raise("bad matrix size");
      Rows = rows; Cols = cols;
      return this;
   }
   public object mcd_get_1(uint i) => i < items.Count ? items[(int)i] : AppException.Raise("index out of range");
   public object mcd_get_2(uint row, uint col) => row < Rows && col < Cols ? items[(int)(col * Rows + row)] : AppException.Raise("index out of range");
   public MatVal mcd_upd_1(int i, object value) {
      if (i >= items.Count) {
         if (Cols != 1) AppException.Raise("index out of range");
         Resize(i + 1, 1);
      }
      items[i] = value;
      return this;
   }
   public MatVal mcd_upd_2(int row, int col, object value) {
      Resize(Math.Max(Rows, row + 1), Math.Max(Cols, col + 1));
      items[col * Rows + row] = value;
      return this;
   }
   public MatVal mcd_set_1(int i, object value) => (isFixed ? Copy() : this).mcd_upd_1(i, value);
   public MatVal mcd_set_2(int row, int col, object value) => (isFixed ? Copy() : this).mcd_upd_2(row, col, value);
   public static MatVal ReAlloc(object m, int rows) => ReAlloc(m, rows, 1);
   /// <summary>A new matrix at least rows by cols, keeping m's elements when m is a matrix.</summary>
   public static MatVal ReAlloc(object m, int rows, int cols) {
      MatVal result = m is MatVal matrix ? matrix.Copy() : new MatVal(0);
      return result.Resize(Math.Max(rows, result.Rows), Math.Max(cols, result.Cols));
   }
   public static MatVal Replicate(object v, int n) => new MatVal(n).Map(k => v);
   public MatVal Column(int j) {
      if (j < 0 || j >= Cols) AppException.Raise("index out of range");
      return new MatVal(Rows).Map(k => items[j * Rows + k]);
   }
   public bool IsRealVector => Cols == 1 && items.TrueForAll(x => x is NumVal number && number.Imag == 0);
   /// <summary>
   /// Applies f element by element: matrix arguments (all of one size) give their element, others
   /// pass whole.
   /// </summary>
   public static MatVal vectorize(Function f, object[] args) {
      MatVal shape = null;
      foreach (object arg in args) {
         if (arg is not MatVal m) continue;
         if (shape != null && (m.Rows != shape.Rows || m.Cols != shape.Cols)) AppException.Raise("matrix sizes differ");
         shape ??= m;
      }
      return shape.Map(k => f.Apply(Array.ConvertAll(args, arg => arg is MatVal m ? m.items[k] : arg)));
   }

   /// <summary>A new matrix of this size whose k-th element (column by column) is element(k).</summary>
   internal MatVal Map(Func<int, object> element) {
      MatVal result = new MatVal(0).Resize(Rows, Cols);
      for (int k = 0; k < result.items.Count; k++) result.items[k] = element(k);
      return result;
   }
   internal object this[int k] => items[k];
   MatVal Copy() => Map(k => items[k]);
   /// <summary>Changes the size in place, keeping each element at its row and column and padding with zeros.</summary>
   MatVal Resize(int rows, int cols) {
      if (rows == Rows && cols == Cols) return this;
      object[] old = [.. items];
      items.Clear();
      for (int c = 0; c < cols; c++)
         for (int r = 0; r < rows; r++) items.Add(r < Rows && c < Cols ? old[c * Rows + r] : new NumVal(0));
      Rows = rows; Cols = cols;
      return this;
   }
}

/// <summary>The values of a range, as NumVals.</summary>
public static class Iterator {
   public static IEnumerable forRange(double start, double next, double end) {
      double step = next - start;
      double steps = step == 0 ? (start == end ? 0 : -1) : (end - start) / step;
      if (!(steps >= 0)) AppException.Raise("range steps away from its end");
      return forRange(start, step, (int)Math.Floor(steps + 1e-10) + 1);
   }
   public static IEnumerable forRange(double start, double end) => forRange(start, start <= end ? start + 1 : start - 1, end);
   public static IEnumerable forRange(double start, double step, int count) {
      for (int k = 0; k < count; k++) yield return new NumVal(start + step * k);
   }
   public static IEnumerable forValue(object value) { yield return value; }
}

public static class Utilities {
   public static object Multiply(object value, double factor) => Scale(value, x => x * factor);
   public static object Divide(object value, double divisor) => Scale(value, x => x / divisor);
   static object Scale(object value, Func<double, double> f) => value switch {
      NumVal number => new NumVal(f(number.Real), f(number.Imag)),
      MatVal matrix => matrix.Map(k => Scale(matrix[k], f)),
      _ => value,
   };
}

public class Unit(string name, string symbol, string dimension, double factor, string id) {
   public readonly string Name = name, Symbol = symbol, Dimension = dimension, Id = id;
   public readonly double Factor = factor;
}

public class UnitSystem(string name, uint code, string guid, Unit[] basis, Unit[] defaults) {
   public readonly string Name = name, Guid = guid;
   public readonly uint Code = code;
   public Unit[] Basis = basis;
   public Unit[] Defaults = defaults;
}

public static class RuntimeOptions {
   public static bool strings_indexed_from_origin;
}
}
