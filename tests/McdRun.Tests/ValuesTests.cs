/*
 * Exercises McdRun.values through the same entry points a compiled program uses, one xUnit fact
 * per area: printing, list functions, integer and real arithmetic, combinators, vectors, value
 * checks and casts, comparisons, numbers, matrices, vectorizing, ranges, range loops, for-loop
 * iterators, units and string indexes. The helpers at the top build the runtime's own values
 * (lists through ListFromArray, column-major matrices, NumVals and Function wrappers around
 * lambdas) and read results back as arrays, enumerations or matrix elements. Booleans follow the
 * runtime convention: Mpl.True.singleton for true, null for false. Failures go through Raises,
 * which checks both the AppException message and its argument position.
 */
using System;
using System.Collections;
using System.Linq;
using McdRun;
using Mcd;
using Mpl.Run;
using Xunit;

namespace McdRun.Tests;

/// <summary>Tests of McdRun.values, called the way a compiled program calls it.</summary>
public class ValuesTests {
   /// <summary>
   /// The runtime's true value; every Boolean assertion below compares against it and expects null
   /// for false.
   /// </summary>
   static readonly object T = Mpl.True.singleton;
   /// <summary>
   /// Builds a runtime list from its arguments; A turns a list back into an object array through
   /// values.vector so that assertions can compare plain arrays.
   /// </summary>
   static object L(params object[] items) => values.ListFromArray(items);
   static object[] A(object list) => (object[])values.vector(list);
   /// <summary>
   /// Drains a for-loop iterator into an array so that its whole sequence can be compared at once.
   /// </summary>
   static object[] Each(object iterator) => ((IEnumerable)iterator).Cast<object>().ToArray();
   static NumVal N(double x) => new(x);
   /// <summary>
   /// The list is read column by column, so M(2, 1, 2, 3, 4, 5, 6) is two rows by three columns
   /// with columns [1, 2], [3, 4] and [5, 6].
   /// </summary>
   static MatVal M(int rows, params double[] xs) => (MatVal)values.MatrixFromList(rows, L(xs.Cast<object>().ToArray()));
   /// <summary>
   /// Wraps a lambda as a runtime Function of arity 1; the overload below gives arity 2. The arity
   /// tells Apply how many arguments to take before calling.
   /// </summary>
   static Function Fn(F<object, object> f) => new StaticFunction(f, 1);
   static Function Fn(F<object, object, object> f) => new StaticFunction(f, 2);
   static object Call(object f, object a) => ((Function)f).Call_1<object, object>(a);
   /// <summary>
   /// Row and column are zero-based; the column defaults to 0 so that column vectors can be read by
   /// row alone.
   /// </summary>
   static object At(object m, int row, int col = 0) => ((MatVal)m).mcd_get_2((uint)row, (uint)col);
   /// <summary>
   /// The position defaults to 0, the value an AppException carries when no argument position is
   /// given, so callers pass it only for the argument-checked casts.
   /// </summary>
   static void Raises(string message, Func<object> call, uint position = 0) {
      AppException e = Assert.Throws<AppException>(() => call());
      Assert.Equal(message, e.Message);
      Assert.Equal(position, e.Position);
   }

   [Fact]
   public void Printing() {
      Assert.Equal("(Left 3)", new Left(3).ToString());
      Assert.Equal("(Right x)", new Right("x").ToString());
      Assert.Equal("(Just 2.5)", new Just(N(2.5)).ToString());
      Assert.Equal("(:= 3$ x)", new Assignment(3, "x").ToString());
      Assert.Equal("(MplVec 2$ v)", new MplVec(2, "v").ToString());
   }

   [Fact]
   public void FoldsAndScans() {
      // The folds use subtraction because it is not commutative, so each expected value pins down
      // the order of application.
      Function sub = Fn(values.IntSubtract);
      // Left fold: (10 - 1) - 2 = 7.
      Assert.Equal(7, values.foldl(sub, 10, L(1, 2)));
      // Right fold: 1 - (2 - (3 - 0)) = 1 - (2 - 3) = 2.
      Assert.Equal(2, values.foldr(sub, 0, L(1, 2, 3)));
      // foldl1 seeds with the first element: (10 - 2) - 3 = 5; foldr1 seeds with the last: 10 - (2
      // - 3) = 11.
      Assert.Equal(5, values.foldl1(sub, L(10, 2, 3)));
      Assert.Equal(11, values.foldr1(sub, L(10, 2, 3)));
      Assert.Equal([0, 1, 3], A(values.scanl(values.AddFunction, 0, L(1, 2))));
      Assert.Equal([1, 3, 6], A(values.scanl1(values.AddFunction, L(1, 2, 3))));
      // scanr keeps every partial right fold, ending with the seed: [1 + 2 + 0, 2 + 0, 0] = [3, 2,
      // 0]; scanr1 has no seed and ends with the last element: [6, 5, 3].
      Assert.Equal([3, 2, 0], A(values.scanr(values.AddFunction, 0, L(1, 2))));
      Assert.Equal([6, 5, 3], A(values.scanr1(values.AddFunction, L(1, 2, 3))));
      Assert.Equal(10, Call(values.sum, L(1, 2, 3, 4)));
      Assert.Equal(24, Call(values.product, L(1, 2, 3, 4)));
      Assert.Equal(7, values.maximum(L(3, 7, 2)));
      Assert.Equal(2, values.minimum(L(3, 7, 2)));
      Assert.Equal(T, Call(values.@and, L(T, T)));
      Assert.Null(Call(values.@and, L(T, null)));
      Assert.Equal(T, Call(values.OrAll, L(null, T)));
      // An empty list is null, so OrAll over nothing is false.
      Assert.Null(Call(values.OrAll, null));
      Assert.Equal([3, 2, 1], A(Call(values.reverse, L(1, 2, 3))));
      Raises("MplPrelude.foldl1: empty list", () => values.foldl1(sub, null));
      Raises("MplPrelude.foldr1: empty list", () => values.foldr1(sub, null));
      Raises("MplPrelude.maximum: empty list", () => values.maximum(null));
      Raises("MplPrelude.minimum: empty list", () => values.minimum(null));
   }

   [Fact]
   public void BuildingAndSlicingLists() {
      // Partially applies IntLessThan with 3 as its second argument, giving a predicate that is
      // true for 1 and 2 only.
      Function lessThan3 = Fn(x => values.IntLessThan(x, 3));
      Assert.Equal([1, 2, 3], A(values.Append(L(1, 2), L(3))));
      Assert.Equal([1, 2, 3], A(values.concat(L(L(1), L(2, 3)))));
      // concat_map takes only the function and returns a Function that is then called on the list.
      Assert.Equal([1, 1, 2, 2], A(Call(values.concat_map(Fn(x => L(x, x))), L(1, 2))));
      Assert.Equal([-1, -2], A(values.Map(Fn(values.IntNegate), L(1, 2))));
      Assert.Equal([2, 4], A(values.filter(Fn(values.IsEven), L(1, 2, 3, 4))));
      Assert.Equal(1, values.Head(L(1, 2)));
      Assert.Equal([2], A(values.Tail(L(1, 2))));
      Assert.Equal(2, values.Last(L(1, 2)));
      Assert.Equal([1, 2], A(values.Init(L(1, 2, 3))));
      Assert.Equal(T, values.IsNull(null));
      Assert.Null(values.IsNull(L(1)));
      Assert.Equal(3, values.length(L(1, 2, 3)));
      Assert.Equal(7, values.Index(L(5, 6, 7), 2));
      Assert.Equal([1, 2], A(values.Take(2, L(1, 2, 3))));
      Assert.Equal([3], A(values.Drop(2, L(1, 2, 3))));
      // split_at, Span and break return a two-element array holding the front list and the rest.
      object[] split = (object[])values.split_at(1, L(1, 2, 3));
      Assert.Equal([1], A(split[0]));
      Assert.Equal([2, 3], A(split[1]));
      // take_while stops at the first failure, so the trailing 1 in [1, 2, 3, 1] is dropped rather
      // than kept.
      Assert.Equal([1, 2], A(values.take_while(lessThan3, L(1, 2, 3, 1))));
      Assert.Equal([3, 1], A(values.drop_while(lessThan3, L(1, 2, 3, 1))));
      // Span splits where the predicate first fails; break splits where it first holds, so [3, 1,
      // 2] gives [3] and [1, 2].
      object[] span = (object[])values.Span(lessThan3, L(1, 2, 3, 1));
      Assert.Equal([1, 2], A(span[0]));
      Assert.Equal([3, 1], A(span[1]));
      object[] broken = (object[])Call(values.@break(lessThan3), L(3, 1, 2));
      Assert.Equal([3], A(broken[0]));
      Assert.Equal([1, 2], A(broken[1]));
      Assert.Equal(["a", "a", "a"], A(values.replicate(3, "a")));
      Raises("MplPrelude.head: empty list", () => values.Head(null));
      Raises("MplPrelude.tail: empty list", () => values.Tail(null));
      Raises("MplPrelude.last: empty list", () => values.Last(null));
      Raises("MplPrelude.init: empty list", () => values.Init(null));
      // Negative and too-large indexes fail with different messages, each checked exactly.
      Raises("MplPrelude.!!: negative index", () => values.Index(L(1), -1));
      Raises("MplPrelude.!!: index too large", () => values.Index(L(1), 1));
   }

   [Fact]
   public void SearchingAndZippingLists() {
      Assert.Equal(T, Call(values.Elem(2), L(1, 2, 3)));
      Assert.Null(Call(values.Elem(5), L(1, 2, 3)));
      Assert.Equal(T, Call(values.not_elem(5), L(1, 2)));
      Assert.Null(Call(values.not_elem(2), L(1, 2)));
      Assert.Equal(T, Call(values.Any(Fn(values.IsEven)), L(1, 2)));
      Assert.Null(Call(values.All(Fn(values.IsOdd)), L(1, 2)));
      // An association list of key-value pairs; lookup gives a Just holding the value on a hit and
      // null on a miss.
      object table = L(new object[] { 1, "a" }, new object[] { 2, "b" });
      Assert.Equal("b", ((Just)values.lookup(2, table)).Value);
      Assert.Null(values.lookup(9, table));
      // zip stops at the shorter list, so three numbers and two strings give two pairs.
      object pairs = ((Function)values.zip).Call_2<object, object, object>(L(1, 2, 3), L("a", "b"));
      Assert.Equal([new object[] { 1, "a" }, new object[] { 2, "b" }], A(pairs));
      object triples = ((Function)values.Zip3Lists).Call_3<object, object, object, object>(L(1, 2), L("a", "b"), L(true, false));
      Assert.Equal([new object[] { 1, "a", true }, new object[] { 2, "b", false }], A(triples));
      // zip_with also stops at the shorter list: [1 + 10, 2 + 20] = [11, 22], with 30 unused.
      Assert.Equal([11, 22], A(values.zip_with(values.AddFunction, L(1, 2), L(10, 20, 30))));
      Function multiplyAdd = new StaticFunction(new F<object, object, object, object>((a, b, c) => (int)a * (int)b + (int)c), 3);
      // The shortest list has one element, so a single result is produced: 2 * 3 + 1 = 7.
      Assert.Equal([7], A(values.zip_with3(multiplyAdd, L(2, 9), L(3), L(1, 9))));
      object[] unzipped = (object[])Call(values.Unzip2, pairs);
      Assert.Equal([1, 2], A(unzipped[0]));
      Assert.Equal(["a", "b"], A(unzipped[1]));
      object[] unzipped3 = (object[])Call(values.Unzip3, triples);
      Assert.Equal([true, false], A(unzipped3[2]));
   }

   [Fact]
   public void IntegerArithmetic() {
      Assert.Equal(5, values.IntAdd(2, 3));
      Assert.Equal(-1, values.IntSubtract(2, 3));
      Assert.Equal(12, values.IntMultiply(4, 3));
      // Integer division truncates, 7 / 2 = 3, and the remainder takes the sign of the dividend:
      // -7 rem 2 = -1.
      Assert.Equal(3, values.IntDivide(7, 2));
      Assert.Equal(-1, values.IntRemainder(-7, 2));
      Assert.Equal(T, values.IntLessThan(1, 2));
      Assert.Equal(T, values.IntLessEquals(2, 2));
      Assert.Null(values.IntGreaterThan(2, 2));
      Assert.Null(values.IntGreaterEquals(2, 3));
      Assert.Equal(T, values.IntEquals(2, 2));
      Assert.Null(values.IntNotEquals(2, 2));
      Assert.Equal(3, values.Abs(-3));
      Assert.Equal(2, values.Min(2, 5));
      Assert.Equal(5, values.Max(2, 5));
      // gcd works on magnitudes, so gcd(-12, 18) = 6; lcm with a zero argument is 0, while gcd(0,
      // 0) fails below.
      Assert.Equal(6, values.Gcd(-12, 18));
      Assert.Equal(12, values.Lcm(4, 6));
      Assert.Equal(0, values.Lcm(0, 5));
      Assert.Equal(T, values.IsEven(-4));
      Assert.Equal(T, values.IsOdd(-3));
      Assert.Null(values.IsOdd(4));
      Raises("MplPrelude.gcd: gcd 0 0 is undefined", () => values.Gcd(0, 0));
   }

   [Fact]
   public void RealArithmeticAndMaths() {
      Assert.Equal(3.5, values.RealAdd(1.5, 2.0));
      Assert.Equal(0.25, values.RealDivide(1.0, 4.0));
      Assert.Equal(T, values.RealLessEquals(2.0, 2.0));
      Assert.Null(values.RealNotEquals(2.0, 2.0));
      Assert.Equal(2.5, values.RealAbs(-2.5));
      Assert.Equal(1.0, values.RealMin(1.0, 2.0));
      Assert.Equal(2.0, values.RealMax(1.0, 2.0));
      Assert.Equal(3.0, values.Sqrt(9.0));
      Assert.Equal(1.0, values.Cos(0.0));
      Assert.Equal(Math.PI / 4, values.atan2(1.0, 1.0));
      Assert.Equal(1024.0, values.Power(2.0, 10.0));
      // Logarithms are compared to 12 decimal places because floating-point results need not be
      // exact.
      Assert.Equal(1.0, (double)values.Log(values.EulerNumber), 12);
      Assert.Equal(3.0, (double)values.LogBase(8.0, 2.0), 12);
      Assert.Equal(3.0, values.Log10(1000.0));
      Assert.Equal(-2.0, values.floor(-1.5));
      // A half rounds to the even neighbour, so 2.5 gives 2.0.
      Assert.Equal(2.0, values.round(2.5));
      Assert.Equal(-1, values.Sign(-3.0));
      Assert.Equal(3.0, values.IntToReal(3));
      // Conversion to integer truncates, 2.9 giving 2, and a value outside the 32-bit range raises
      // OverflowException rather than an AppException.
      Assert.Equal(2, values.RealToInt(2.9));
      Assert.Throws<OverflowException>(() => values.RealToInt(1e20));
      Assert.Equal(Math.PI, values.PiConstant);
      Assert.Equal(Math.E, values.EulerNumber);
      Assert.Equal(0.5772156649015329, values.gamma);
   }

   [Fact]
   public void CombinatorsMaybeAndEither() {
      Assert.Equal(5, values.Identity(5));
      Assert.Equal(1, values.@const(1, 2));
      // Flip swaps the arguments: IntSubtract(10, 1) = 9.
      Assert.Equal(9, values.Flip(Fn(values.IntSubtract), 1, 10));
      // ComposeApply applies the second function first: Abs(IntNegate(6)) = 6.
      Assert.Equal(6, values.ComposeApply(Fn(values.Abs), Fn(values.IntNegate), 6));
      Assert.Equal(1, values.curry(Fn(values.First), 1, 2));
      Assert.Equal(2, values.uncurry(Fn(values.IntSubtract), new object[] { 5, 3 }));
      // until doubles from 1 while the test fails: 1, 2, 4, ..., 64, 128, stopping at the first
      // value above 100.
      Assert.Equal(128, values.until(Fn(x => values.IntGreaterThan(x, 100)), Fn(x => values.IntMultiply(x, 2)), 1));
      // maybe gives the default for null (Nothing) and applies the function to the contents of a
      // Just.
      Assert.Equal("none", values.maybe("none", Fn(values.IntNegate), null));
      Assert.Equal(-3, values.maybe("none", Fn(values.IntNegate), new Just(3)));
      Assert.Equal(-3, values.either(Fn(values.IntNegate), Fn(values.Identity), new Left(3)));
      Assert.Equal(4, values.either(Fn(values.IntNegate), Fn(values.Identity), new Right(4)));
      Assert.Equal(new object[] { 2, 1 }, values.Swap(new object[] { 1, 2 }));
      Assert.Equal(2, values.Second(new object[] { 1, 2 }));
      Assert.Null(values.Not(T));
      Assert.Null(values.Xor(T, T));
      Assert.Equal(T, values.Xor(null, T));
      Assert.Equal(2, values.OrElse(null, 2));
      Assert.Equal(T, values.assert("bad", T));
      Raises("bad", () => values.assert("bad", null));
   }

   [Fact]
   public void Vectors() {
      Assert.Equal(new object[] { 1, 2 }, values.vector(L(1, 2)));
      Assert.Equal(new[] { 1, 2 }, values.vector_i4(L(1, 2)));
      Assert.Equal(new[] { 1.5 }, values.vector_f8(L(1.5)));
      // valloc gives an array of nulls; Store writes in place and returns the same array, checked
      // with Assert.Same.
      object a = values.valloc(3);
      Assert.Equal(3, values.vlength(a));
      Assert.Same(a, values.Store(a, 1, "x"));
      Assert.Equal("x", values.Load(a, 1));
      // An Assignment holds an index and a value; assign, SetAll and array each write the value at
      // that index.
      values.assign(a, new Assignment(0, "y"));
      Assert.Equal(new object[] { "y", "x", null }, a);
      Assert.Equal(new object[] { "a", "b" }, values.SetAll(values.valloc(2), L(new Assignment(0, "a"), new Assignment(1, "b"))));
      Assert.Equal(new object[] { null, null, "c" }, values.array(3, L(new Assignment(2, "c"))));
      // clr_vec fills from the list and leaves the remaining slots null: length 3 from [7, 8]
      // gives [7, 8, null].
      Assert.Equal(new object[] { 7, 8, null }, values.clr_vec(3, L(7, 8)));
      Assert.Equal(new object[] { "z", "z" }, values.replicateV("z", 2));
      // Each step returns the item to collect (null to skip it) and the next state; here odd items
      // are kept and the state sums all items.
      Function keepOdd = Fn((item, state) => new object[] { values.IsOdd(item) != null ? item : null, values.IntAdd(state, item) });
      // Over [1, 2, 3] the state ends at 0 + 1 + 2 + 3 = 6, and the collected MplVec holds 1 and 3
      // with Index 2, its count of kept items.
      object[] collected = (object[])values.LoopCollect(keepOdd, 0, new object[] { 1, 2, 3 });
      MplVec kept = (MplVec)collected[0];
      Assert.Equal(2, kept.Index);
      // Only the first Index slots of the collected array are compared.
      Assert.Equal(new object[] { 1, 3 }, ((object[])kept.Value)[..2]);
      Assert.Equal(6, collected[1]);
      Assert.Empty((object[])values.tup2vec_0("x"));
      Assert.Equal(new object[] { "x" }, values.tup2vec_1("x"));
   }

   [Fact]
   public void ValueChecksAndCasts() {
      MatVal column = M(2, 1, 2);
      // mkRange2 builds the range 1, 2, 3 with step 1, used for the range checks and casts.
      object range = values.mkRange2(N(1), N(3));
      Assert.NotNull(values.is_number(N(1)));
      Assert.Null(values.is_number("s"));
      Assert.NotNull(values.is_matrix(column));
      Assert.Equal("s", values.is_string("s"));
      Assert.NotNull(values.is_range(range));
      Assert.Null(values.is_range(N(1)));
      Assert.Equal(T, Call(values.is_real, N(2)));
      Assert.Null(values.IsReal(new NumVal(1, 2)));
      Assert.Null(values.IsReal("x"));
      Assert.Equal(T, Call(values.IsIntegerValue, N(3)));
      Assert.Null(Call(values.IsIntegerValue, N(2.5)));
      // 1e10 is a whole number but lies beyond the 32-bit integer range, and the expected result
      // is false.
      Assert.Null(Call(values.IsIntegerValue, N(1e10)));
      Assert.Null(Call(values.IsIntegerValue, new NumVal(3, 1)));
      Assert.Null(Call(values.IsIntegerValue, "x"));
      Assert.Equal(2.5, values.as_real(N(2.5)));
      Assert.Equal(4, values.AsInteger(N(4)));
      Assert.Same(column, values.as_real_vector(column));
      Assert.Same(range, values.as_range_a(1, range));
      // The "_ma" casts take a message and a position; the raised AppException carries both.
      Raises("need m", () => values.as_matrix_ma("need m", 3, N(1)), 3);
      // A 2 by 2 matrix is not a vector.
      Raises("vec", () => values.as_vector_ma("vec", 2, M(2, 1, 2, 3, 4)), 2);
      // A column holding 1 and the imaginary unit fails the real-vector check because one element
      // has a non-zero imaginary part.
      Raises("rv", () => values.as_real_vector_ma("rv", 1, values.Push2(M(1, 1), new NumVal(0, 1))), 1);
      Raises("must be real", () => values.as_real_a(3, new NumVal(1, 1)), 3);
      Raises("must be integer", () => values.AsIntegerAt(2, N(2.5)), 2);
      Raises("must be string", () => values.as_string_a(4, N(1)), 4);
   }

   [Fact]
   public void ComparingValues() {
      // The plain comparisons return a NumVal 1 or 0; the Bool variants return true or null.
      Assert.Equal(N(1), values.GreaterThan(N(2), N(1)));
      Assert.Equal(N(0), values.GreaterEquals(N(1), N(2)));
      // Strings compare with each other, but a number against a string fails with "incomparable".
      Assert.Equal(N(1), values.LessThan("a", "b"));
      Assert.Equal(N(0), values.LessEquals("b", "a"));
      Assert.Equal(T, values.GreaterThanBool(N(2), N(1)));
      Assert.Equal(T, values.GreaterEqualsBool("b", "b"));
      Assert.Null(values.LessThanBool(N(2), N(1)));
      Assert.Equal(T, values.LessEqualsBool(N(1), N(1)));
      Assert.Equal(N(1), values.Equal(N(2), N(2)));
      Assert.Equal(N(1), values.OpEquals("a", "a"));
      Assert.Equal(N(1), values.NotEquals(N(1), N(2)));
      Assert.Equal(N(0), values.OpNotEquals(N(1), N(1)));
      Assert.Null(values.EqualBool("a", "b"));
      Assert.Equal(T, values.NotEqualsBool(N(1), N(2)));
      Raises("incomparable", () => values.GreaterThan(N(1), "a"));
      Raises("incomparable", () => values.LessThan("a", N(1)));
   }

   [Fact]
   public void Numbers() {
      Assert.Equal(N(3), values.IntToNumber(3));
      Assert.Equal(N(2.5), values.ToNumber(2.5));
      object complex = values.ComplexFromReals(1.0, 2.0);
      Assert.Equal(1.0, values.RealPart(complex));
      Assert.Equal(2.0, values.Imaginary(complex));
      Assert.Equal(T, values.is_zero_i4(0));
      Assert.Null(values.is_zero_f8(0.5));
      Assert.Equal(T, values.is_integral(3.0));
      Assert.Null(values.is_integral(3.5));
      Assert.Null(values.is_integral(1e20));
      Assert.Equal(1, values.not_i4(0));
      Assert.Equal(0, values.not_i4(5));
   }

   [Fact]
   public void Matrices() {
      // reserve takes a capacity as a NumVal and gives an empty column that Push2 then grows one
      // row at a time.
      object v = values.reserve(N(4));
      values.Push2(values.Push2(v, N(1)), N(2));
      Assert.Equal(2, values.Rows(v));
      // Element indexes are zero-based: index 1 is the second pushed value.
      Assert.Equal(N(2), values.GetElement1(v, N(1)));
      Assert.Equal(3, values.Rows(values.init_vector(3, L(N(1), N(2), N(3)))));
      // init_array fills column by column, so (0, 1) sits at offset 1 * 2 + 0 = 2, which holds
      // "c".
      Assert.Equal("c", At(values.init_array(2, 2, L("a", "b", "c", "d")), 0, 1));
      MatVal m = M(2, 1, 2, 3, 4, 5, 6);
      Assert.Equal(3, values.Cols(m));
      // In the 2 by 3 matrix, (1, 2) sits at offset 2 * 2 + 1 = 5, holding 6.
      Assert.Equal(N(6), values.GetElement2(m, N(1), N(2)));
      Assert.Equal(2, values.Rows(values.VectorFromRealList(L(1.0, 2.0))));
      Assert.Equal("a", At(values.replicateM("a", 3), 2));
      // Setting index 3 on a two-element column grows it to four rows, padding the new slot at
      // index 2 with N(0).
      object grown = values.SetElement1(v, N(3), "x");
      Assert.Equal(new object[] { N(1), N(2), N(0), "x" }, Enumerable.Range(0, 4).Select(i => At(grown, i)));
      // Setting an element on a non-matrix value gives a new matrix just large enough for (1, 1),
      // with the other elements zero.
      object fromText = values.SetElement2("text", N(1), N(1), "y");
      Assert.Equal("y", At(fromText, 1, 1));
      Assert.Equal(N(0), At(fromText, 0, 0));
      Assert.Equal(0, values.Rows(values.DefaultMatrix));
      // Column 1 of [1, 2; 3, 4; 5, 6] read column by column is [3, 4].
      object col = values.getcol(m, N(1));
      Assert.Equal(new object[] { N(3), N(4) }, new[] { At(col, 0), At(col, 1) });
      // Six elements cannot fill four rows evenly, so the list length is rejected.
      Raises("bad matrix list length", () => values.MatrixFromList(4, L(1.0, 2.0, 3.0, 4.0, 5.0, 6.0)));
   }

   [Fact]
   public void Vectorizing() {
      Function negate = Fn(x => N(-((NumVal)x).Real));
      Function add = Fn((x, y) => N(((NumVal)x).Real + ((NumVal)y).Real));
      Function add3 = new StaticFunction(new F<object, object, object, object>((x, y, z) => add.Call_2<object, object, object>(add.Call_2<object, object, object>(x, y), z)), 3);
      Assert.Equal(N(-2), values.Vectorize1(negate, N(2)));
      // A matrix argument is mapped element by element: row 1 holds 2, negated to -2.
      Assert.Equal(N(-2), At(values.Vectorize1(negate, M(2, 1, 2)), 1));
      Assert.Equal(N(-2), At(values.apply_affine_unit(M(2, 1, 2), negate), 1));
      Assert.Equal(N(3), values.VectorizeBinary(add, N(1), N(2)));
      // A scalar argument is passed whole to each element call: 2 + 10 = 12 at row 1.
      Assert.Equal(N(12), At(values.VectorizeBinary(add, M(2, 1, 2), N(10)), 1));
      Assert.Equal(N(4), At(values.Vectorize2(add, new object[] { M(2, 1, 2), M(2, 1, 2) }), 1));
      Assert.Equal(N(6), values.Vectorize3(add3, new object[] { N(1), N(2), N(3) }));
      // Mixed scalars and a matrix give a matrix; row 1 is 1 + 2 + 1 = 4.
      Assert.Equal(N(4), At(values.Vectorize3(add3, new object[] { N(1), M(2, 1, 2), N(1) }), 1));
   }

   [Fact]
   public void Ranges() {
      // Start 0, next 0.1 and end 0.7 give step 0.1 and eight values, 0 to 0.7; a step of 0.1 is
      // not integral.
      object tenths = values.mkRange3(N(0), N(0.1), N(0.7));
      Assert.Equal(8, values.range_steps(tenths));
      Assert.Equal(0.0, values.range_initial(tenths));
      Assert.Equal(0.1, values.range_increment(tenths));
      Assert.Null(values.range_is_integral(tenths));
      // range_Nth counts from the start with the first value at 0: 0 + 5 * 0.1 = 0.5.
      Assert.Equal(0.5, values.range_Nth(tenths, 5));
      // With two bounds the step is +1 or -1 by direction: 5 down to 1 gives five values and step
      // -1.
      object down = values.mkRange2(N(5), N(1));
      Assert.Equal(5, values.range_steps(down));
      Assert.Equal(-1.0, values.range_increment(down));
      Assert.Equal(N(1), values.range_final(down));
      Assert.Equal(T, values.range_is_integral(down));
      // range_NthLast counts back from the end with the last value first: in 5, 4, 3, 2, 1 the
      // second from the end is 2.
      Assert.Equal(2.0, values.range_NthLast(down, 2));
      // A zero step is accepted only when start and end are equal, giving a single value.
      Assert.Equal(1, values.range_steps(values.mkRange3(N(2), N(2), N(2))));
      // A step of -1 from 1 moves away from 5, and a zero step with different ends never reaches
      // 5; both fail.
      Raises("range steps away from its end", () => values.mkRange3(N(1), N(0), N(5)));
      Raises("range steps away from its end", () => values.mkRange3(N(1), N(1), N(5)));
      // The non-real next value is the second argument, so the raised position is 2.
      Raises("must be real", () => values.mkRange3(N(1), "x", N(5)), 2);
      Raises("must be range", () => values.range_steps(N(1)));
   }

   [Fact]
   public void RangeLoopsFillMatrices() {
      Function same = Fn(x => x);
      Function tenTimes = Fn(x => N(((NumVal)x).Real * 10));
      // Each range value is stored at the index given by the first function and holds the second's
      // result; the values 0, 2, 4 and 6 fill seven rows, and the odd rows are padded with N(0).
      object evens = values.rng_loop_1(values.mkRange3(N(0), N(2), N(6)), null, same, tenTimes);
      Assert.Equal(new object[] { N(0), N(0), N(20), N(0), N(40), N(0), N(60) }, Enumerable.Range(0, 7).Select(i => At(evens, i)));
      Function doubled = Fn(x => N(((NumVal)x).Real * 2));
      // Non-integral range values are allowed when the index function maps them to integers: 0.5
      // doubles to 1 and 1 to 2, where tenTimes(1) = 10 is stored.
      object halves = values.rng_loop_1(values.mkRange3(N(0), N(0.5), N(1)), null, doubled, tenTimes);
      Assert.Equal(N(10), At(halves, 2));
      Function row = Fn((r, c) => r), col = Fn((r, c) => c);
      Function cell = Fn((r, c) => N(((NumVal)r).Real * 10 + ((NumVal)c).Real));
      // Two ranges fill a matrix cell by cell: rows 0, 2, 4, 6 by columns 0, 1, so (6, 1) holds 6
      // * 10 + 1 = 61.
      object filled = values.rng_loop_2(values.mkRange3(N(0), N(2), N(6)), values.mkRange2(N(0), N(1)), null, row, col, cell);
      Assert.Equal(N(40), At(filled, 4, 0));
      Assert.Equal(N(61), At(filled, 6, 1));
      Function twiceRow = Fn((r, c) => N(((NumVal)r).Real * 2));
      // The row value 1 maps to row 2, so cell (2, 1) holds 1 * 10 + 1 = 11.
      object real = values.rng_loop_2(values.mkRange3(N(0), N(0.5), N(1)), values.mkRange2(N(0), N(1)), null, twiceRow, col, cell);
      Assert.Equal(N(11), At(real, 2, 1));
      // With first argument 1, the value 1 lands at index 0 in the expected data, so each value v
      // goes to row v - 1.
      object shifted = values.rng_loop_var(1, values.mkRange2(N(1), N(3)), null, same);
      Assert.Equal(new object[] { N(1), N(2), N(3) }, Enumerable.Range(0, 3).Select(i => At(shifted, i)));
      // Without a row function, the value 0.5 would be a row index and fails the integer check.
      Raises("must be integer", () => values.rng_loop_var(0, values.mkRange3(N(0), N(0.5), N(1)), null, same));
      // Preallocating for index 2 from null gives three rows.
      Assert.Equal(3, values.Rows(values.preallocate2(null, N(2))));
      // Preallocating a 2 by 2 matrix for row index 2 gives three rows and keeps the existing
      // element (1, 1), which is 4.
      object kept = values.preallocate3(M(2, 1, 2, 3, 4), N(2), N(0));
      Assert.Equal(3, values.Rows(kept));
      Assert.Equal(N(4), At(kept, 1, 1));
   }

   [Fact]
   public void ForLoopIterators() {
      // With two bounds the iterator counts by 1 up or down to the end, matching the direction of
      // the bounds.
      Assert.Equal(new object[] { N(1), N(2), N(3) }, Each(values.forRange2(N(1), N(3))));
      Assert.Equal(new object[] { N(3), N(2), N(1) }, Each(values.forRange2(N(3), N(1))));
      Assert.Equal(new object[] { N(0), N(0.5), N(1) }, Each(values.forRange3(N(0), N(0.5), N(1))));
      object evens = values.mkRange3(N(0), N(2), N(6));
      Assert.Equal(new object[] { N(0), N(2), N(4), N(6) }, Each(values.forRangeVar(evens)));
      // forValue walks a range through its values but yields any other value once, as is.
      Assert.Equal(new object[] { N(0), N(2), N(4), N(6) }, Each(values.forValue(evens)));
      Assert.Equal(new object[] { "x" }, Each(values.forValue("x")));
   }

   [Fact]
   public void Units() {
      Unit metre = (Unit)values.UnitFromArray(new object[] { "metre", "m", "length", N(1), "u1" });
      Unit km = (Unit)values.UnitFromArray(new object[] { "kilometre", "km", "length", N(1000), "u2" });
      Assert.Equal(1000.0, km.Factor);
      // The array holds the name, code, identifier, basis units list and default units list, in
      // that order.
      UnitSystem si = (UnitSystem)values.unit_system(new object[] { "SI", 1, "g1", L(metre), L(metre, km) });
      Assert.Equal([metre], si.Basis);
      Assert.Equal([metre, km], si.Defaults);
      // A null list replaces the defaults with an empty array rather than leaving them unchanged.
      values.set_unit_system_details(si, L(km), null);
      Assert.Equal([km], si.Basis);
      Assert.Empty(si.Defaults);
      // Multiplying by a unit scales by its factor: 2 * 1000 = 2000; dividing a matrix divides
      // each element: 20 / 10 = 2 at row 1.
      Assert.Equal(N(2000), values.multiply_by_unit(N(2), N(1000)));
      Assert.Equal(N(2), At(values.divide_by_unit(M(2, 10, 20), N(10)), 1));
      // A string passes through unchanged, while a non-number divisor fails at position 2.
      Assert.Equal("text", values.divide_by_unit("text", N(2)));
      Raises("must be real", () => values.divide_by_unit(N(1), "x"), 2);
   }

   [Fact]
   public void StringIndexes() {
      Assert.Equal(5, values.as_string_index_a(1, 1, N(5)));
      // The option is static and shared by every test, so it is reset in the finally block;
      // without that, later string-index checks would see indexes one lower, as 5 becomes 4 here.
      RuntimeOptions.strings_indexed_from_origin = true;
      try {
         Assert.Equal(4, values.as_string_index_a(1, 1, N(5)));
      } finally {
         RuntimeOptions.strings_indexed_from_origin = false;
      }
   }
}
