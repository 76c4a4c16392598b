/*
 * Implements a library of static runtime helpers. It covers cons lists built from ListNode, where
 * null is the empty list, and integer and real arithmetic and comparisons on boxed values. It also
 * has type checks that raise AppException with a message and argument position, numeric ranges,
 * and loops that fill matrices over ranges. Truth is Mpl.True.singleton and falsehood is null, so
 * predicates are tested with != null throughout. Many methods are also held as StaticFunction
 * fields with their arity, so they can be passed as values. Update then builds fields such as sum,
 * reverse and zip by supplying those wrappers' leading arguments through Call_1 or Call_2.
 */
using System;
using Mpl.Run;
namespace McdRun {
public partial class values {
/// <summary>
/// Every derived field (sums, folds, zips, constants) is filled by Update, so the partial functions
/// it uses must already be set up in the field initializers below. Static field initializers run
/// before this static constructor body, so those fields are ready by then.
/// </summary>
static values() { Update(); }
/// <summary>
/// Each derived value is a wrapper called with fewer arguments than its arity, so the field holds a
/// function still waiting for its list argument. For example, sum applied to the list 1, 2, 3 folds
/// ((0 + 1) + 2) + 3 = 6. An assignment may read a field set earlier in this body, so the order of
/// these lines matters.
/// </summary>
public static void Update() {
// foldr calls ZipArrays3 with each element triple and the three lists built so far from the right.
// The element's parts are consed onto the matching lists, so (1,a,x), (2,b,y) becomes the triple
// of lists [1,2], [a,b], [x,y], in the original order.
Unzip3 = ((Mpl.Run.Function)FoldrFunction).Call_2<object, object, object>(Zip3Function, new object[]{null, null, null});
// Same scheme as Unzip3 for pairs: the seed is two empty lists, and each pair's parts are consed
// onto them from the right.
Unzip2 = ((Mpl.Run.Function)FoldrFunction).Call_2<object, object, object>(Zip2Function, new object[]{null, null});
// zip_with3 with MakeTriple turns three lists into a list of three-element arrays, stopping at the
// shortest input list.
Zip3Lists = ((Mpl.Run.Function)ZipWith3Function).Call_1<object, object>(TripleFunction);
// The seeds 1 and 0 are what product and sum return for an empty list, because foldl hands back
// its accumulator unchanged when the list is null.
product = ((Mpl.Run.Function)FoldlFunction).Call_2<object, object, object>(MultiplyFunction, 1);
sum = ((Mpl.Run.Function)FoldlFunction).Call_2<object, object, object>(AddFunction, 0);
// The seed Mpl.True.singleton is what @and returns for an empty list, because foldr returns its
// initial value when the list is null.
@and = ((Mpl.Run.Function)FoldrFunction).Call_2<object, object, object>(AndRefFunction, Mpl.True.singleton);
// The seed null means OrAll of an empty list is false.
OrAll = ((Mpl.Run.Function)FoldrFunction).Call_2<object, object, object>(OrRefFunction, null);
// foldl calls Flip(Cons, acc, x), which calls Cons(x, acc), so each element is pushed onto the
// front of the accumulator. The list 1, 2, 3 thus becomes 3, 2, 1.
reverse = ((Mpl.Run.Function)FoldlFunction).Call_2<object, object, object>(((Mpl.Run.Function)FlipFunction).Call_1<object, object>(ConsFunction), null);
PiObject = Math.PI;
zip = ((Mpl.Run.Function)ZipWithFunction).Call_1<object, object>(PairFunction);
// to_matrix returns this single shared value for every non-matrix input.
DefaultMatrix = new Mcd.MatVal(0).Fix();
EulerGammaConstant = 0.5772156649015329;
PiConstant = Math.PI;
EulerNumber = Math.E;
// IsIntegerValue and is_real hold the same wrapper objects as IsIntegerPredicate and
// IsRealPredicate. gamma copies EulerGammaConstant, so it has to be assigned after the line that
// sets that constant.
IsIntegerValue = IsIntegerPredicate;
is_real = IsRealPredicate;
gamma = EulerGammaConstant;
EulerNumberValue = Math.E;
}
/// <summary>
/// Update supplies this wrapper's first two arguments, so it has to exist before the static
/// constructor runs. The 3 is the arity that marks when the call is complete.
/// </summary>
public static object FoldrFunction = new Mpl.Run.StaticFunction(new F<object, object, object, object>(foldr), 3);
public static object Zip3Function = new Mpl.Run.StaticFunction(new F<object, object, object>(ZipArrays3), 2);
/// <summary>
/// Unzip3 and the other fields without initializers stay null until Update assigns them.
/// </summary>
public static object Unzip3;
public static object Zip2Function = new Mpl.Run.StaticFunction(new F<object, object, object>(ZipArrays2), 2);
public static object Unzip2;
public static object ZipWith3Function = new Mpl.Run.StaticFunction(new F<object, object, object, object, object>(zip_with3), 4);
public static object TripleFunction = new Mpl.Run.StaticFunction(new F<object, object, object, object>(MakeTriple), 3);
public static object Zip3Lists;
public static object MinFunction = new Mpl.Run.StaticFunction(new F<object, object, object>(Min), 2);
public static object MaxFunction = new Mpl.Run.StaticFunction(new F<object, object, object>(Max), 2);
public static object FoldlFunction = new Mpl.Run.StaticFunction(new F<object, object, object, object>(foldl), 3);
public static object MultiplyFunction = new Mpl.Run.StaticFunction(new F<object, object, object>(IntMultiply), 2);
public static object product;
public static object AddFunction = new Mpl.Run.StaticFunction(new F<object, object, object>(IntAdd), 2);
public static object sum;
public static object SpanFunction = new Mpl.Run.StaticFunction(new F<object, object, object>(Span), 2);
public static object CurryApplyFunction = new Mpl.Run.StaticFunction(new F<object, object, object, object>(ComposeApply), 3);
public static object NotFunction = new Mpl.Run.StaticFunction(new F<object, object>(Not), 1);
public static object AppendFunction = new Mpl.Run.StaticFunction(new F<object, object, object>(Append), 2);
public static object ConcatFunction = new Mpl.Run.StaticFunction(new F<object, object>(concat), 1);
public static object MapFunction = new Mpl.Run.StaticFunction(new F<object, object, object>(Map), 2);
public static object AndRefFunction = new Mpl.Run.StaticFunction(new F<object, object, object>(Mpl.Run.Primitive.and_ref), 2);
public static object @and;
/// <summary>
/// NotElemPredicate is a bare delegate rather than a StaticFunction, and not_elem wraps it in
/// Fn_clo together with the value and the arity 2.
/// </summary>
public static System.Delegate NotElemPredicate = new Mpl.Run.F<object, object, object>(IntNotEqualsFlipped);
public static object OrRefFunction = new Mpl.Run.StaticFunction(new F<object, object, object>(Mpl.Run.Primitive.or_ref), 2);
public static object OrAll;
/// <summary>
/// Elem uses this delegate in the same way, through Fn_clo.
/// </summary>
public static System.Delegate ElemPredicate = new Mpl.Run.F<object, object, object>(ElemFlipped);
public static object FlipFunction = new Mpl.Run.StaticFunction(new F<object, object, object, object>(Flip), 3);
public static object ConsFunction = new Mpl.Run.StaticFunction(new F<object, object, object>(ConsNode), 2);
public static object reverse;
public static object PiObject;
/// <summary>
/// PushAllInto folds with this wrapper, so the accumulator must be a Mcd.MatVal, and PushRaw's
/// result becomes the accumulator for the next element.
/// </summary>
public static object PushRawFunction = new Mpl.Run.StaticFunction(new F<Mcd.MatVal, Mcd.MatVal, object>(Mcd.MatVal.PushRaw), 2);
/// <summary>
/// MatrixFromList maps this over a list of boxed doubles to turn each one into a Mcd.NumVal before
/// filling the matrix.
/// </summary>
public static object RealVectorFunction = new Mpl.Run.StaticFunction(new F<object, object>(ToNumber), 1);
public static object ZipWithFunction = new Mpl.Run.StaticFunction(new F<object, object, object, object>(zip_with), 3);
public static object PairFunction = new Mpl.Run.StaticFunction(new F<object, object, object>(MakePair), 2);
public static object zip;
public static object DefaultMatrix;
public static double EulerGammaConstant;
public static double PiConstant;
public static double EulerNumber;
public static object IsIntegerPredicate = new Mpl.Run.StaticFunction(new F<object, object>(is_i4), 1);
public static object IsIntegerValue;
public static object IsRealPredicate = new Mpl.Run.StaticFunction(new F<object, object>(IsReal), 1);
public static object is_real;
public static object gamma;
public static object AssignFunction = new Mpl.Run.StaticFunction(new F<object, object, object>(assign), 2);
/// <summary>
/// The int parameters let update thread the next index through foldl as the accumulator.
/// </summary>
public static System.Delegate StoreIndexedFunction = new Mpl.Run.F<int, object, int, object>(StoreIndexed);
public static object EulerNumberValue;
/// <summary>
/// Because 0.0 == -0.0 in IEEE comparison, negative zero also gives true, while NaN gives null.
/// </summary>
public static object is_zero_f8(double value){
if(value == 0.0d){
return Mpl.True.singleton;
}
return null;
}
public static object is_zero_i4(int value){
if(value == 0){
return Mpl.True.singleton;
}
return null;
}
/// <summary>
/// Any non-null condition counts as true and is returned as it is. The message must be a string
/// when the raise path is taken, or the cast throws.
/// </summary>
public static object assert(object message, object condition){
if(condition != null) {
return condition;
} else {
return AppException.Raise((string)message);
}
}
/// <summary>
/// Builds f(x1, f(x2, ... f(xn, initial))) by recursing to the end of the list first. The recursion
/// depth equals the list length, and an empty list returns initial without calling the function.
/// </summary>
public static object foldr(object function, object initial, object list){
if(list == null){
return initial;
} else {
ListNode node = (ListNode)list;
return ((Mpl.Run.Function)function).Call_2<object, object, object>(node.Field1, foldr(function, initial, node.Field2));
}
}
/// <summary>
/// Both arguments must be object arrays of at least three items. A new array is returned, and the
/// inputs are not modified.
/// </summary>
public static object ZipArrays3(object elements, object lists){
object[] items = (object[])elements;
object[] tails = (object[])lists;
return new object[]{new ListNode(items[0], tails[0]), new ListNode(items[1], tails[1]), new ListNode(items[2], tails[2])};
}
public static object ZipArrays2(object elements, object lists){
object[] items = (object[])elements;
object[] tails = (object[])lists;
return new object[]{new ListNode(items[0], tails[0]), new ListNode(items[1], tails[1])};
}
/// <summary>
/// Recursion stops as soon as any one list is empty. For input lengths 3, 2 and 4, this produces 2
/// results.
/// </summary>
public static object zip_with3(object function, object first, object second, object third){
if(first == null || second == null || third == null){
return null;
}
ListNode firstNode = (ListNode)first;
ListNode secondNode = (ListNode)second;
ListNode thirdNode = (ListNode)third;
return new ListNode(((Mpl.Run.Function)function).Call_3<object, object, object, object>(firstNode.Field1, secondNode.Field1, thirdNode.Field1), zip_with3(function, firstNode.Field2, secondNode.Field2, thirdNode.Field2));
}
/// <summary>
/// The function is called as f(acc, x) from left to right: f(f(f(acc, x1), x2), x3). Each step is a
/// recursive call, so the depth equals the list length.
/// </summary>
public static object foldl(object function, object accumulator, object list){
if(list == null){
return accumulator;
} else {
ListNode node = (ListNode)list;
return foldl(function, ((Mpl.Run.Function)function).Call_2<object, object, object>(accumulator, node.Field1), node.Field2);
}
}
/// <summary>
/// The head serves as the starting accumulator, so a one-element list returns that element without
/// calling the function.
/// </summary>
public static object foldl1(object function, object list){
if(list == null){
return AppException.Raise("MplPrelude.foldl1: empty list");
} else {
ListNode node = (ListNode)list;
return foldl(function, node.Field1, node.Field2);
}
}
/// <summary>
/// Unboxing with (int) requires a boxed int exactly; a boxed double or a NumVal throws
/// InvalidCastException.
/// </summary>
public static object IntLessThan(object left, object right){
int x = (int)left;
int y = (int)right;
if(!(x < y)){
return null;
} else {
return Mpl.True.singleton;
}
}
/// <summary>
/// Ties return right, because left is picked only when it is strictly smaller.
/// </summary>
public static object Min(object left, object right){
if(IntLessThan(left, right) != null) {
return left;
} else {
return right;
}
}
/// <summary>
/// The empty check happens here, so the error names minimum rather than foldl1.
/// </summary>
public static object minimum(object list){
if(list == null){
return AppException.Raise("MplPrelude.minimum: empty list");
} else {
return foldl1(MinFunction, list);
}
}
public static object IntGreaterThan(object left, object right){
int x = (int)left;
int y = (int)right;
if(!(x > y)){
return null;
} else {
return Mpl.True.singleton;
}
}
/// <summary>
/// Ties return right, because left is picked only when it is strictly greater.
/// </summary>
public static object Max(object left, object right){
if(IntGreaterThan(left, right) != null) {
return left;
} else {
return right;
}
}
public static object maximum(object list){
if(list == null){
return AppException.Raise("MplPrelude.maximum: empty list");
} else {
return foldl1(MaxFunction, list);
}
}
public static object IntMultiply(object left, object right){
int x = (int)left;
int y = (int)right;
return x * y;
}
public static object IntAdd(object left, object right){
int x = (int)left;
int y = (int)right;
return x + y;
}
public static object IntEquals(object left, object right){
int x = (int)left;
int y = (int)right;
if(!(x == y)){
return null;
} else {
return Mpl.True.singleton;
}
}
/// <summary>
/// Walks a list of two-element arrays and compares each key with IntEquals, so keys must be boxed
/// ints. The first match's value is returned wrapped in Just, and null (nothing) is returned when
/// no key matches.
/// </summary>
public static object lookup(object key, object list){
if(list == null){
return null;
} else {
ListNode node = (ListNode)list;
object[] pair = (object[])node.Field1;
if(IntEquals(key, pair[0]) != null) {
return new Just(pair[1]);
} else {
return lookup(key, node.Field2);
}
}
}
/// <summary>
/// Recurses to the end first and then decides from the back. A passing element is prepended to the
/// prefix; a failing one resets the prefix to empty and makes the whole list from there the
/// remainder. With x &lt; 3 on 1, 2, 5, 1, this gives ([1,2], [5,1]). The predicate runs on every
/// element, even those after the first failure.
/// </summary>
public static object Span(object predicate, object list){
if(list == null){
return new object[]{null, null};
} else {
ListNode node = (ListNode)list;
object[] rest = (object[])Span(predicate, node.Field2);
if(((Mpl.Run.Function)predicate).Call_1<object, object>(node.Field1) != null) {
return new object[]{new ListNode(node.Field1, rest[0]), rest[1]};
} else {
return new object[]{null, list};
}
}
}
/// <summary>
/// With two arguments supplied, this is the composition outer after inner, waiting for its value.
/// </summary>
public static object ComposeApply(object outer, object inner, object value){
return ((Mpl.Run.Function)outer).Call_1<object, object>(((Mpl.Run.Function)inner).Call_1<object, object>(value));
}
public static object Not(object value){
if(value != null) {
return null;
} else {
return Mpl.True.singleton;
}
}
/// <summary>
/// Returns span partially applied to (not . predicate), so the result still needs the list.
/// </summary>
public static object @break(object predicate){
return ((Mpl.Run.Function)SpanFunction).Call_1<object, object>(((Mpl.Run.Function)CurryApplyFunction).Call_2<object, object, object>(NotFunction, predicate));
}
/// <summary>
/// The original tail is shared from the first failing element onward, so no copy is made.
/// </summary>
public static object drop_while(object predicate, object list){
if(list == null){
return null;
} else {
ListNode node = (ListNode)list;
if(((Mpl.Run.Function)predicate).Call_1<object, object>(node.Field1) != null) {
return drop_while(predicate, node.Field2);
} else {
return list;
}
}
}
/// <summary>
/// Builds new nodes only for the leading run that satisfies the predicate, and stops at the first
/// failure.
/// </summary>
public static object take_while(object predicate, object list){
if(list == null){
return null;
} else {
ListNode node = (ListNode)list;
if(((Mpl.Run.Function)predicate).Call_1<object, object>(node.Field1) != null) {
return new ListNode(node.Field1, take_while(predicate, node.Field2));
} else {
return null;
}
}
}
public static object IntSubtract(object left, object right){
int x = (int)left;
int y = (int)right;
return x - y;
}
/// <summary>
/// Zero gives the empty list and a positive count recurses down by 1, so replicate 3 x is x, x, x.
/// A negative count reaches the throw.
/// </summary>
public static object replicate(object count, object value){
int n = (int)count;
if(n == 0){
return null;
}
else if(IntGreaterThan(count, 0) != null) {
return new ListNode(value, replicate(IntSubtract(count, 1), value));
} else {
throw new AppException("pattern match exception");
}
}
/// <summary>
/// The last element stands alone, and each earlier element is combined with the head of the
/// already-scanned rest. With + over 1, 2, 3, the result is 6, 5, 3.
/// </summary>
public static object scanr1(object function, object list){
if(list == null){
return null;
} else {
ListNode node = (ListNode)list;
if(node.Field2 == null) {
return new ListNode(node.Field1, null);
} else {
object rest = scanr1(function, node.Field2);
if(rest != null){
ListNode restNode = (ListNode)rest;
return new ListNode(((Mpl.Run.Function)function).Call_2<object, object, object>(node.Field1, restNode.Field1), rest);
} else {
throw new AppException("pattern match exception");
}
}
}
}
/// <summary>
/// The scan of the empty list is [initial], and each earlier element is combined with the current
/// head. With + and 0 over 1, 2, 3, the result is 6, 5, 3, 0, one longer than the input.
/// </summary>
public static object scanr(object function, object initial, object list){
if(list == null){
return new ListNode(initial, null);
} else {
ListNode node = (ListNode)list;
object rest = scanr(function, initial, node.Field2);
if(rest != null){
ListNode restNode = (ListNode)rest;
return new ListNode(((Mpl.Run.Function)function).Call_2<object, object, object>(node.Field1, restNode.Field1), rest);
} else {
throw new AppException("pattern match exception");
}
}
}
/// <summary>
/// Folds from the right without a seed: f(x1, f(x2, x3)). A single-element list returns its
/// element.
/// </summary>
public static object foldr1(object function, object list){
if(list == null){
return AppException.Raise("MplPrelude.foldr1: empty list");
} else {
ListNode node = (ListNode)list;
if(node.Field2 == null) {
return node.Field1;
} else {
return ((Mpl.Run.Function)function).Call_2<object, object, object>(node.Field1, foldr1(function, node.Field2));
}
}
}
/// <summary>
/// Each accumulator is emitted before the next element is folded in. With + and 0 over 1, 2, 3, the
/// result is 0, 1, 3, 6, one longer than the input.
/// </summary>
public static object scanl(object function, object accumulator, object list){
if(list == null){
return new ListNode(accumulator, null);
} else {
ListNode node = (ListNode)list;
return new ListNode(accumulator, scanl(function, ((Mpl.Run.Function)function).Call_2<object, object, object>(accumulator, node.Field1), node.Field2));
}
}
/// <summary>
/// Unlike foldl1, an empty list returns the empty list instead of raising.
/// </summary>
public static object scanl1(object function, object list){
if(list == null){
return null;
} else {
ListNode node = (ListNode)list;
return scanl(function, node.Field1, node.Field2);
}
}
public static object IsNull(object list){
if(list == null){
return Mpl.True.singleton;
} else {
return null;
}
}
/// <summary>
/// Copies every node except the last; a one-element list gives the empty list.
/// </summary>
public static object Init(object list){
if(list == null){
return AppException.Raise("MplPrelude.init: empty list");
} else {
ListNode node = (ListNode)list;
if(node.Field2 == null) {
return null;
} else {
return new ListNode(node.Field1, Init(node.Field2));
}
}
}
public static object Last(object list){
if(list == null){
return AppException.Raise("MplPrelude.last: empty list");
} else {
ListNode node = (ListNode)list;
if(node.Field2 == null) {
return node.Field1;
} else {
return Last(node.Field2);
}
}
}
/// <summary>
/// Copies the nodes of first and shares second as the tail, so the cost grows with first's length
/// only.
/// </summary>
public static object Append(object first, object second){
if(first == null){
return second;
} else {
ListNode node = (ListNode)first;
return new ListNode(node.Field1, Append(node.Field2, second));
}
}
/// <summary>
/// Folds Append from the right, so each inner list is copied once and the last one is shared.
/// </summary>
public static object concat(object lists){
return foldr(AppendFunction, null, lists);
}
public static object Map(object function, object list){
if(list == null){
return null;
} else {
ListNode node = (ListNode)list;
return new ListNode(((Mpl.Run.Function)function).Call_1<object, object>(node.Field1), Map(function, node.Field2));
}
}
/// <summary>
/// Returns the composition of concat and map f, which still needs the list.
/// </summary>
public static object concat_map(object function){
return ((Mpl.Run.Function)CurryApplyFunction).Call_2<object, object, object>(ConcatFunction, ((Mpl.Run.Function)MapFunction).Call_1<object, object>(function));
}
public static object All(object predicate){
return ((Mpl.Run.Function)CurryApplyFunction).Call_2<object, object, object>(@and, ((Mpl.Run.Function)MapFunction).Call_1<object, object>(predicate));
}
public static object IntNotEquals(object left, object right){
int x = (int)left;
int y = (int)right;
if(x == y) {
return null;
} else {
return Mpl.True.singleton;
}
}
/// <summary>
/// The closure compares each element with value through IntNotEquals, so elements must be boxed
/// ints. An empty list gives true.
/// </summary>
public static object not_elem(object value){
return All(new Mpl.Run.Fn_clo<object>(NotElemPredicate, value, 2));
}
/// <summary>
/// The arguments are swapped before the call; for inequality the order does not change the result.
/// </summary>
public static object IntNotEqualsFlipped(object left, object right){
return IntNotEquals(right, left);
}
/// <summary>
/// The sign is checked before the list, so a negative index raises even on an empty list. Each step
/// drops a node and decrements the position; for the list a, b, c, index 2 returns c and index 3
/// raises "index too large".
/// </summary>
public static object Index(object list, object position){
if(IntLessThan(position, 0) != null) {
return AppException.Raise("MplPrelude.!!: negative index");
}
if(list == null){
return AppException.Raise("MplPrelude.!!: index too large");
} else {
ListNode node = (ListNode)list;
if((int)position == 0){
return node.Field1;
} else {
return Index(node.Field2, IntSubtract(position, 1));
}
}
}
public static object Tanh(object value){
double x = (double)value;
return System.Math.Tanh(x);
}
public static object Tan(object value){
double x = (double)value;
return System.Math.Tan(x);
}
public static object Sinh(object value){
double x = (double)value;
return System.Math.Sinh(x);
}
/// <summary>
/// Math.Sign(double) returns an int, so the boxed result is an int rather than a double, and a NaN
/// input throws ArithmeticException.
/// </summary>
public static object Sign(object value){
double x = (double)value;
return System.Math.Sign(x);
}
/// <summary>
/// Math.Round without a mode rounds halves to even, so 2.5 gives 2 and 3.5 gives 4.
/// </summary>
public static object round(object value){
double x = (double)value;
return System.Math.Round(x);
}
public static object Power(object value, object exponent){
double x = (double)value;
double y = (double)exponent;
return System.Math.Pow(x, y);
}
public static object Log10(object value){
double x = (double)value;
return System.Math.Log10(x);
}
/// <summary>
/// Computes the log of value to the base logBase, as Math.Log(x, newBase).
/// </summary>
public static object LogBase(object value, object logBase){
double x = (double)value;
double y = (double)logBase;
return System.Math.Log(x, y);
}
public static object Log(object value){
double x = (double)value;
return System.Math.Log(x);
}
public static object floor(object value){
double x = (double)value;
return System.Math.Floor(x);
}
public static object Atan(object value){
double x = (double)value;
return System.Math.Atan(x);
}
public static object Asin(object value){
double x = (double)value;
return System.Math.Asin(x);
}
/// <summary>
/// The checked conversion truncates toward zero (-2.7 gives -2). It throws OverflowException for
/// NaN, infinities and values outside the int range.
/// </summary>
public static object RealToInt(object value){
double x = (double)value;
return checked((int)x);
}
public static object IntToReal(object value){
int x = (int)value;
return (double)x;
}
public static object RealNegate(object value){
double x = (double)value;
return -x;
}
public static object RealLessThan(object left, object right){
double x = (double)left;
double y = (double)right;
if(!(x < y)){
return null;
} else {
return Mpl.True.singleton;
}
}
/// <summary>
/// Only values strictly below zero are negated, so NaN and -0.0 come back unchanged.
/// </summary>
public static object RealAbs(object value){
if(RealLessThan(value, 0.0d) != null) {
return RealNegate(value);
} else {
return value;
}
}
/// <summary>
/// Ties, and any comparison involving NaN, return right.
/// </summary>
public static object RealMin(object left, object right){
if(RealLessThan(left, right) != null) {
return left;
} else {
return right;
}
}
public static object RealGreaterThan(object left, object right){
double x = (double)left;
double y = (double)right;
if(!(x > y)){
return null;
} else {
return Mpl.True.singleton;
}
}
/// <summary>
/// Ties, and any comparison involving NaN, return right.
/// </summary>
public static object RealMax(object left, object right){
if(RealGreaterThan(left, right) != null) {
return left;
} else {
return right;
}
}
/// <summary>
/// C#'s % takes the sign of the dividend, so -7 % 3 is -1; a zero divisor throws
/// DivideByZeroException.
/// </summary>
public static object IntRemainder(object left, object right){
int x = (int)left;
int y = (int)right;
return x % y;
}
public static object IntNegate(object value){
int x = (int)value;
return -x;
}
public static object Abs(object value){
if(IntLessThan(value, 0) != null) {
return IntNegate(value);
} else {
return value;
}
}
/// <summary>
/// Runs Euclid's algorithm on absolute values. For gcd(12, 18): (12,18) becomes (18,12), then
/// (12,6), then (6,0), giving 6. When one argument is 0, the other's absolute value is returned.
/// </summary>
public static object Gcd(object first, object second){
if((int)first == 0 && (int)second == 0){
return AppException.Raise("MplPrelude.gcd: gcd 0 0 is undefined");
}
object x = Abs(first);
object y = Abs(second);
while((int)y != 0){
object remainder = IntRemainder(x, y);
x = y;
y = remainder;
}
return x;
}
/// <summary>
/// Integer division truncates toward zero, so -7 / 2 is -3.
/// </summary>
public static object IntDivide(object left, object right){
int x = (int)left;
int y = (int)right;
return x / y;
}
/// <summary>
/// Dividing first by the gcd before multiplying keeps the intermediate smaller. For lcm(4, 6): gcd
/// is 2, 4 / 2 = 2, and 2 * 6 = 12.
/// </summary>
public static object Lcm(object first, object second){
if((int)second == 0){
return 0;
}
if((int)first == 0){
return 0;
} else {
return Abs(IntMultiply(IntDivide(first, Gcd(first, second)), second));
}
}
/// <summary>
/// Testing != 0 rather than == 1 makes negative odd numbers count as odd, since -3 % 2 is -1.
/// </summary>
public static object IsOdd(object value){
return IntNotEquals(IntRemainder(value, 2), 0);
}
public static object IsEven(object value){
return IntEquals(IntRemainder(value, 2), 0);
}
/// <summary>
/// Any value that is not a Left is cast to Right, so other types throw InvalidCastException.
/// </summary>
public static object either(object onLeft, object onRight, object value){
if(value is Left){
Left left = (Left)value;
return ((Mpl.Run.Function)onLeft).Call_1<object, object>(left.Value);
} else {
Right right = (Right)value;
return ((Mpl.Run.Function)onRight).Call_1<object, object>(right.Value);
}
}
/// <summary>
/// null stands for nothing and returns the fallback; any other value must be a Just.
/// </summary>
public static object maybe(object fallback, object function, object value){
if(value == null){
return fallback;
} else {
Just just = (Just)value;
return ((Mpl.Run.Function)function).Call_1<object, object>(just.Value);
}
}
/// <summary>
/// Applies function repeatedly until predicate holds, testing the starting value first. Each
/// iteration is a recursive call, so the depth equals the number of applications.
/// </summary>
public static object until(object predicate, object function, object value){
if(((Mpl.Run.Function)predicate).Call_1<object, object>(value) != null) {
return value;
} else {
return until(predicate, function, ((Mpl.Run.Function)function).Call_1<object, object>(value));
}
}
/// <summary>
/// Returns value unchanged; template is never read.
/// </summary>
public static object as_type_of(object value, object template){
return value;
}
/// <summary>
/// Pairs are two-element object arrays here; uncurry splits one into two arguments.
/// </summary>
public static object uncurry(object function, object pair){
object[] items = (object[])pair;
return ((Mpl.Run.Function)function).Call_2<object, object, object>(items[0], items[1]);
}
/// <summary>
/// curry packs its two arguments into a two-element array and passes it as a single argument.
/// </summary>
public static object curry(object function, object first, object second){
return ((Mpl.Run.Function)function).Call_1<object, object>(new object[]{first, second});
}
public static object Swap(object pair){
object[] items = (object[])pair;
return new object[]{items[1], items[0]};
}
public static object First(object pair){
object[] items = (object[])pair;
return items[0];
}
public static object @const(object value, object ignored){
return value;
}
public static object Identity(object value){
return value;
}
public static object RealGreaterEquals(object left, object right){
double x = (double)left;
double y = (double)right;
if(!(x >= y)) {
return null;
} else {
return Mpl.True.singleton;
}
}
public static object RealLessEquals(object left, object right){
double x = (double)left;
double y = (double)right;
if(!(x <= y)) {
return null;
} else {
return Mpl.True.singleton;
}
}
public static object RealNotEquals(object left, object right){
double x = (double)left;
double y = (double)right;
if(x == y) {
return null;
} else {
return Mpl.True.singleton;
}
}
public static object RealEquals(object left, object right){
double x = (double)left;
double y = (double)right;
if(!(x == y)){
return null;
} else {
return Mpl.True.singleton;
}
}
public static object RealSubtract(object left, object right){
double x = (double)left;
double y = (double)right;
return x - y;
}
/// <summary>
/// Callers pass value as T, so a value of the wrong type arrives as null and raises with the
/// message and position. A correctly typed value passes through unchanged.
/// </summary>
public static object Cast(object message, int position, object value){
if(value != null) {
return value;
} else {
return AppException.Raise((string)message, (uint)position);
}
}
public static object as_matrix(object value){
return Cast("must be matrix", 0, value as Mcd.MatVal);
}
/// <summary>
/// Row and column go through NumVal.asInt and are then cast to uint for mcd_get_2.
/// </summary>
public static object GetElement2(object matrix, object row, object column){
return ((Mcd.MatVal)as_matrix(matrix)).mcd_get_2((uint)Mcd.NumVal.asInt(row), (uint)Mcd.NumVal.asInt(column));
}
public static object as_matrix_ma(object message, int position, object value){
return Cast(message, position, value as Mcd.MatVal);
}
public static object GetElement1(object vector, object index){
return ((Mcd.MatVal)as_matrix_ma("must be vector", 0, vector)).mcd_get_1((uint)Mcd.NumVal.asInt(index));
}
public static object IntToNumber(object value){
int x = (int)value;
return new Mcd.NumVal(x);
}
public static object as_number_ma(object message, int position, object value){
return Cast(message, position, value as Mcd.NumVal);
}
/// <summary>
/// The NumVal check and the real conversion both report the same message and position on failure.
/// </summary>
public static double AsRealMessage(object message, int position, object value){
return ((Mcd.NumVal)as_number_ma(message, position, value)).asReal((string)message, (uint)position);
}
public static double AsReal(object value){
return AsRealMessage("must be real", 0, value);
}
public static object forRange3(object start, object next, object end){
return Mcd.Iterator.forRange(AsReal(start), AsReal(next), AsReal(end));
}
public static object forRange2(object start, object end){
return Mcd.Iterator.forRange(AsReal(start), AsReal(end));
}
public static object IntLessEquals(object left, object right){
int x = (int)left;
int y = (int)right;
if(x > y) {
return null;
} else {
return Mpl.True.singleton;
}
}
public static object Take(object count, object list){
if(IntLessEquals(count, 0) != null) {
return null;
}
if(list == null){
return null;
} else {
ListNode node = (ListNode)list;
return new ListNode(node.Field1, Take(IntSubtract(count, 1), node.Field2));
}
}
public static object Drop(object count, object list){
if(IntLessEquals(count, 0) != null) {
return list;
}
if(list == null){
return null;
} else {
ListNode node = (ListNode)list;
return Drop(IntSubtract(count, 1), node.Field2);
}
}
public static object split_at(object count, object list){
return new object[]{Take(count, list), Drop(count, list)};
}
public static object Tail(object list){
if(list == null){
return AppException.Raise("MplPrelude.tail: empty list");
} else {
ListNode node = (ListNode)list;
return node.Field2;
}
}
public static object Head(object list){
if(list == null){
return AppException.Raise("MplPrelude.head: empty list");
} else {
ListNode node = (ListNode)list;
return node.Field1;
}
}
public static object Any(object predicate){
return ((Mpl.Run.Function)CurryApplyFunction).Call_2<object, object, object>(OrAll, ((Mpl.Run.Function)MapFunction).Call_1<object, object>(predicate));
}
public static object Elem(object value){
return Any(new Mpl.Run.Fn_clo<object>(ElemPredicate, value, 2));
}
public static object ElemFlipped(object left, object right){
return IntEquals(right, left);
}
public static object Exp(object value){
double x = (double)value;
return System.Math.Exp(x);
}
public static object IntGreaterEquals(object left, object right){
int x = (int)left;
int y = (int)right;
if(x < y) {
return null;
} else {
return Mpl.True.singleton;
}
}
public static object Flip(object function, object first, object second){
return ((Mpl.Run.Function)function).Call_2<object, object, object>(second, first);
}
/// <summary>
/// Efi.Core.as_range gives null for non-ranges, as forValue's null test relies on, and Cast turns
/// that null into "must be range".
/// </summary>
public static object as_range(object value){
return Cast("must be range", 0, Efi.Core.as_range(value));
}
public static object forRangeVar(object value){
Mpl.Range range = (Mpl.Range)as_range(value);
return Mcd.Iterator.forRange(range.Field1, range.Field2, range.Field3);
}
/// <summary>
/// Non-range values go to Mcd.Iterator.forValue. Ranges go through forRangeVar, which converts the
/// value with as_range a second time.
/// </summary>
public static object forValue(object value){
object range = Efi.Core.as_range(value);
if(range == null){
return Mcd.Iterator.forValue(value);
}
return forRangeVar(range);
}
public static object is_null(object value){
if(value == null){
return Mpl.True.singleton;
} else {
return null;
}
}
public static object not_matrix(object value){
return is_null(value as Mcd.MatVal);
}
/// <summary>
/// The function is called directly only for non-matrix values; a matrix goes to MatVal.vectorize
/// with the function and a one-item argument array.
/// </summary>
public static object Vectorize1(object function, object value){
if(not_matrix(value) != null) {
return ((Mpl.Run.Function)function).Call_1<object, object>(value);
} else {
return Mcd.MatVal.vectorize((Mpl.Run.Function)function, new object[]{value});
}
}
/// <summary>
/// Same as Vectorize1, with the arguments in the opposite order.
/// </summary>
public static object apply_affine_unit(object value, object conversion){
return Vectorize1(conversion, value);
}
public static double AsRealAt(int position, object value){
return AsRealMessage("must be real", position, value);
}
/// <summary>
/// Position 2 is the one reported when unitValue is not a real scalar.
/// </summary>
public static object divide_by_unit(object value, object unitValue){
return Mcd.Utilities.Divide(value, AsRealAt(2, unitValue));
}
public static object multiply_by_unit(object value, object unitValue){
return Mcd.Utilities.Multiply(value, AsRealAt(2, unitValue));
}
public static object vector(object list){
return VectorFromList(0, list);
}
/// <summary>
/// Counts the length on the way down, allocates an array of exactly that size at the empty tail,
/// and fills it on the way back. For a, b, c, the array of size 3 is created at offset 3, then
/// slots 2, 1 and 0 get c, b and a.
/// </summary>
public static object VectorFromList(int offset, object list){
if(list == null){
return new object[offset];
}
ListNode node = (ListNode)list;
object result = VectorFromList(offset + 1, node.Field2);
((object[])result)[offset] = node.Field1;
return result;
}
/// <summary>
/// Both arrays are replaced with new arrays built from the lists. Each element must be a Mcd.Unit
/// or the cast throws.
/// </summary>
public static object set_unit_system_details(object system, object basis, object defaults){
((Mcd.UnitSystem)system).Basis = Array.ConvertAll((object[])vector(basis), unit => (Mcd.Unit)unit);
((Mcd.UnitSystem)system).Defaults = Array.ConvertAll((object[])vector(defaults), unit => (Mcd.Unit)unit);
return null;
}
/// <summary>
/// items[1] must be a boxed int, and items[3] and items[4] are lists of Mcd.Unit turned into arrays
/// in list order.
/// </summary>
public static object unit_system(object details){
object[] items = (object[])details;
int code = (int)items[1];
return new Mcd.UnitSystem((string)items[0], (uint)code, (string)items[2], Array.ConvertAll((object[])vector(items[3]), unit => (Mcd.Unit)unit), Array.ConvertAll((object[])vector(items[4]), unit => (Mcd.Unit)unit));
}
/// <summary>
/// items[3] must be a real NumVal, since it goes through AsReal with the "must be real" message.
/// </summary>
public static object UnitFromArray(object details){
object[] items = (object[])details;
return new Mcd.Unit((string)items[0], (string)items[1], (string)items[2], AsReal(items[3]), (string)items[4]);
}
/// <summary>
/// Adds 1 to each last index to get a size; a last row of 4 needs 5 rows.
/// </summary>
public static object preallocate3(object matrix, object lastRow, object lastColumn){
return Mcd.MatVal.ReAlloc(matrix, Mcd.NumVal.asInt(lastRow) + 1, Mcd.NumVal.asInt(lastColumn) + 1);
}
/// <summary>
/// The matrix is grown once, up front, to fit the index functions applied to the final range
/// values.
/// </summary>
public static object rng_loop_2(object rowRangeValue, object columnRangeValue, object target, object rowIndex, object columnIndex, object value){
Mpl.Range rowRange = (Mpl.Range)rowRangeValue;
Mpl.Range columnRange = (Mpl.Range)columnRangeValue;
// The row and column index functions each receive both final values (Field4) to find the largest
// target positions.
object lastRow = ((Mpl.Run.Function)rowIndex).Call_2<object, object, object>(rowRange.Field4, columnRange.Field4);
object matrix = preallocate3(target, lastRow, ((Mpl.Run.Function)columnIndex).Call_2<object, object, object>(rowRange.Field4, columnRange.Field4));
// Integer counters are used only when both ranges carry a non-null integral flag (Field5);
// otherwise both loops use doubles.
if(rowRange.Field5 != null && columnRange.Field5 != null) {
// Checked casts throw OverflowException if a start or step does not fit in an int.
int columnStart = checked((int)columnRange.Field1);
int columnStep = checked((int)columnRange.Field2);
int rowStep = checked((int)rowRange.Field2);
// The end is exclusive: start plus step times the count stored in Field3. Rows and columns stop
// when the counter reaches this value. This assumes an increasing step.
int columnEnd = columnStart + columnStep * columnRange.Field3;
int rowStart = checked((int)rowRange.Field1);
int rowEnd = rowStart + rowStep * rowRange.Field3;
// RangeLoopInner reads this array by position: 0 is column start, 1 row step, 2 column step, 3 row
// end, 4 column end, 5 and 6 the index functions, and 7 the value function. Reordering it breaks
// the loop.
object[] state = new object[]{columnStart, rowStep, columnStep, rowEnd, columnEnd, rowIndex, columnIndex, value};
return RangeLoopInner(state, matrix, rowStart);
} else {
// RangeLoopRow reads this array by position: 0 and 1 are the index functions, 2 the value
// function, 3 to 5 the column start, step and count, and 6 the row step. The row count comes from
// rowRange.Field3.
object[] state = new object[]{rowIndex, columnIndex, value, columnRange.Field1, columnRange.Field2, columnRange.Field3, rowRange.Field2};
return RangeLoopRow(state, matrix, rowRange.Field1, rowRange.Field3);
}
}
/// <summary>
/// Handles one row per recursive call and loops over the columns inside it. mcd_upd_2's result is
/// threaded as the matrix for the next update, and the final matrix is returned once row reaches
/// the end stored in state[3].
/// </summary>
public static object RangeLoopInner(object[] state, object matrix, int row){
if(row < (int)state[3]) {
object rowValue = new Mcd.NumVal(row);
object current = matrix;
for(int column = (int)state[0]; column < (int)state[4]; column += (int)state[2]) {
object columnValue = new Mcd.NumVal(column);
int rowPosition = Mcd.NumVal.asInt(((Mpl.Run.Function)state[5]).Call_2<object, object, object>(rowValue, columnValue));
int columnPosition = Mcd.NumVal.asInt(((Mpl.Run.Function)state[6]).Call_2<object, object, object>(rowValue, columnValue));
current = ((Mcd.MatVal)current).mcd_upd_2(rowPosition, columnPosition, ((Mpl.Run.Function)state[7]).Call_2<object, object, object>(rowValue, columnValue));
}
return RangeLoopInner(state, current, row + (int)state[1]);
}
return matrix;
}
/// <summary>
/// Rows are counted down by remainingRows, and columns by the stored column count. Row and column
/// values grow by repeated double addition, so late values can differ slightly from start + step *
/// n.
/// </summary>
public static object RangeLoopRow(object[] state, object matrix, double row, int remainingRows){
if(remainingRows == 0){
return matrix;
}
object rowValue = new Mcd.NumVal(row);
object current = matrix;
double column = (double)state[3];
for(int remaining = (int)state[5]; remaining != 0; remaining--) {
object columnValue = new Mcd.NumVal(column);
int rowPosition = Mcd.NumVal.asInt(((Mpl.Run.Function)state[0]).Call_2<object, object, object>(rowValue, columnValue));
int columnPosition = Mcd.NumVal.asInt(((Mpl.Run.Function)state[1]).Call_2<object, object, object>(rowValue, columnValue));
current = ((Mcd.MatVal)current).mcd_upd_2(rowPosition, columnPosition, ((Mpl.Run.Function)state[2]).Call_2<object, object, object>(rowValue, columnValue));
column = column + (double)state[4];
}
return RangeLoopRow(state, current, row + (double)state[6], remainingRows - 1);
}
/// <summary>
/// The size is one more than the last index, as in preallocate3.
/// </summary>
public static object preallocate2(object matrix, object last){
return Mcd.MatVal.ReAlloc(matrix, Mcd.NumVal.asInt(last) + 1);
}
/// <summary>
/// Both branches run Field3 times. The integral branch steps an int counter with a checked step,
/// and the other steps a double. For the range 1 .. 3, value(1), value(2) and value(3) are stored
/// at index(1), index(2) and index(3).
/// </summary>
public static object rng_loop_1(object rangeValue, object target, object index, object value){
Mpl.Range range = (Mpl.Range)rangeValue;
object matrix = preallocate2(target, ((Mpl.Run.Function)index).Call_1<object, object>(range.Field4));
if(range.Field5 != null) {
int current = checked((int)range.Field1);
for(int remaining = range.Field3; remaining != 0; remaining--) {
int position = Mcd.NumVal.asInt(((Mpl.Run.Function)index).Call_1<object, object>(new Mcd.NumVal(current)));
matrix = ((Mcd.MatVal)matrix).mcd_upd_1(position, ((Mpl.Run.Function)value).Call_1<object, object>(new Mcd.NumVal(current)));
current = current + checked((int)range.Field2);
}
return matrix;
} else {
double current = range.Field1;
for(int remaining = range.Field3; remaining != 0; remaining--) {
object currentValue = new Mcd.NumVal(current);
int position = Mcd.NumVal.asInt(((Mpl.Run.Function)index).Call_1<object, object>(currentValue));
matrix = ((Mcd.MatVal)matrix).mcd_upd_1(position, ((Mpl.Run.Function)value).Call_1<object, object>(currentValue));
current = current + range.Field2;
}
return matrix;
}
}
/// <summary>
/// Elements are written at current - origin. The ReAlloc size is last - origin when last exceeds
/// start, and start - origin otherwise. Only ranges with a non-null integral flag are accepted;
/// others raise "must be integer".
/// </summary>
public static object rng_loop_var(int origin, object rangeValue, object target, object value){
Mpl.Range range = (Mpl.Range)rangeValue;
int step = checked((int)range.Field2);
int start = checked((int)range.Field1);
int last = Mcd.NumVal.asInt(range.Field4);
object matrix = Mcd.MatVal.ReAlloc(target, start + (last > start ? 1 : 0) * (last - start) - origin);
if(range.Field5 != null) {
int current = start;
for(int remaining = range.Field3; remaining != 0; remaining--) {
matrix = ((Mcd.MatVal)matrix).mcd_upd_1(current - origin, ((Mpl.Run.Function)value).Call_1<object, object>(new Mcd.NumVal(current)));
current = current + step;
}
return matrix;
} else {
return AppException.Raise("must be integer");
}
}
public static object replicateM(object value, int count){
return Mcd.MatVal.Replicate(value, count);
}
public static object vector_i4(object list){
return IntVectorFrom(0, list);
}
/// <summary>
/// Same shape as VectorFromList, but each item is unboxed as an int before recursing, so a non-int
/// element throws before deeper nodes are visited.
/// </summary>
public static object IntVectorFrom(int offset, object list){
if(list == null){
return new int[offset];
}
ListNode node = (ListNode)list;
int item = (int)node.Field1;
object result = IntVectorFrom(offset + 1, node.Field2);
((int[])result)[offset] = item;
return result;
}
public static object Sqrt(object value){
double x = (double)value;
return System.Math.Sqrt(x);
}
public static object as_real_a(int position, object value){
return AsRealAt(position, value);
}
/// <summary>
/// Checks in two stages, first that the value is a matrix and then that it is a real vector. Both
/// failures report the same message and position.
/// </summary>
public static object as_real_vector_ma(object message, int position, object value){
object matrix = as_matrix_ma(message, position, value);
if(((Mcd.MatVal)matrix).IsRealVector) {
return matrix;
} else {
return AppException.Raise((string)message, (uint)position);
}
}
public static object as_real_vector_a(int position, object value){
return as_real_vector_ma("must be real vector", position, value);
}
public static object Rows(object matrix){
return ((Mcd.MatVal)matrix).Rows;
}
public static object Acos(object value){
double x = (double)value;
return System.Math.Acos(x);
}
public static object RealAdd(object left, object right){
double x = (double)left;
double y = (double)right;
return x + y;
}
public static object atan2(object first, object second){
double y = (double)first;
double x = (double)second;
return System.Math.Atan2(y, x);
}
public static object Sin(object value){
double x = (double)value;
return System.Math.Sin(x);
}
public static object Cos(object value){
double x = (double)value;
return System.Math.Cos(x);
}
public static object RealMultiply(object left, object right){
double x = (double)left;
double y = (double)right;
return x * y;
}
/// <summary>
/// Reserves room for capacity elements, then pushes each list element in order through PushRaw.
/// </summary>
public static object PushAllInto(int capacity, object list){
return foldl(PushRawFunction, Mcd.MatVal.reserve(capacity), list);
}
/// <summary>
/// The matrix is filled in list order with rows * columns reserved, then reshaped.
/// </summary>
public static object Reshape2(int rows, int columns, object list){
return ((Mcd.MatVal)PushAllInto(rows * columns, list)).Reshape(rows, columns);
}
public static object init_array(int rows, int columns, object list){
return Reshape2(rows, columns, list);
}
public static object length(object list){
return ListLength(list, 0);
}
/// <summary>
/// The count is carried as an accumulator, so each call ends in the next recursive call.
/// </summary>
public static int ListLength(object list, int count){
if(list == null){
return count;
} else {
ListNode node = (ListNode)list;
return ListLength(node.Field2, count + 1);
}
}
public static object ToNumber(object value){
double x = (double)value;
return new Mcd.NumVal(x);
}
/// <summary>
/// The column count is length / rows and must multiply back to the length exactly. With 6 elements
/// and rows 2, there are 3 columns; with 7 elements, 2 * 3 = 6 does not match and it raises. Rows
/// of 0 makes IntDivide throw DivideByZeroException, and elements must be boxed doubles for
/// ToNumber.
/// </summary>
public static object MatrixFromList(object rows, object list){
object count = length(list);
object columns = IntDivide(count, rows);
if(IntEquals(IntMultiply(rows, columns), count) != null) {
int rowCount = (int)rows;
int columnCount = (int)columns;
return init_array(rowCount, columnCount, Map(RealVectorFunction, list));
} else {
return AppException.Raise("bad matrix list length");
}
}
/// <summary>
/// Uses the length as the row count, which gives one column. An empty list gives rows 0, so
/// IntDivide throws.
/// </summary>
public static object VectorFromRealList(object list){
return MatrixFromList(length(list), list);
}
public static double RangeStart(object rangeValue){
Mpl.Range range = (Mpl.Range)rangeValue;
return range.Field1;
}
public static double range_initial(object value){
return RangeStart(as_range(value));
}
/// <summary>
/// Walks from the last index down, consing each item on, so the list has the array's order. The
/// argument must be an object[].
/// </summary>
public static object ListFromArray(object array){
object list = null;
for(int index = ((System.Array)array).Length; index != 0; index--){
list = new ListNode(((object[])array)[index - 1], list);
}
return list;
}
/// <summary>
/// object.Equals on boxed values compares type and value, so a boxed int 1 does not equal a boxed
/// double 1.0. A null left throws NullReferenceException.
/// </summary>
public static object OpEquals(object left, object right){
return Mcd.NumVal.ibv(left.Equals(right) ? 1 : 0);
}
public static object init_vector(int capacity, object list){
return PushAllInto(capacity, list);
}
public static object Second(object pair){
object[] items = (object[])pair;
return items[1];
}
/// <summary>
/// Stops when either list ends, so the result has the shorter list's length.
/// </summary>
public static object zip_with(object function, object first, object second){
if(first == null || second == null){
return null;
}
ListNode firstNode = (ListNode)first;
ListNode secondNode = (ListNode)second;
return new ListNode(((Mpl.Run.Function)function).Call_2<object, object, object>(firstNode.Field1, secondNode.Field1), zip_with(function, firstNode.Field2, secondNode.Field2));
}
/// <summary>
/// Builds new nodes for kept elements only, calls the predicate once per element, and keeps the
/// order.
/// </summary>
public static object filter(object predicate, object list){
if(list == null){
return null;
} else {
ListNode node = (ListNode)list;
if(((Mpl.Run.Function)predicate).Call_1<object, object>(node.Field1) != null) {
return new ListNode(node.Field1, filter(predicate, node.Field2));
} else {
return filter(predicate, node.Field2);
}
}
}
/// <summary>
/// Any non-matrix input, null included, becomes the shared DefaultMatrix.
/// </summary>
public static object to_matrix(object value){
object matrix = value as Mcd.MatVal;
if(matrix != null) {
return matrix;
} else {
return DefaultMatrix;
}
}
public static object SetElement2(object matrix, object row, object column, object value){
return ((Mcd.MatVal)to_matrix(matrix)).mcd_set_2(Mcd.NumVal.asInt(row), Mcd.NumVal.asInt(column), value);
}
public static object SetElement1(object matrix, object index, object value){
return ((Mcd.MatVal)to_matrix(matrix)).mcd_set_1(Mcd.NumVal.asInt(index), value);
}
public static object as_range_a(int position, object value){
return Cast("must be range", position, Efi.Core.as_range(value));
}
public static object RealDivide(object left, object right){
double x = (double)left;
double y = (double)right;
return x / y;
}
public static object as_number_a(int position, object value){
return Cast("must be scalar", position, value as Mcd.NumVal);
}
public static int AsIntMessage(object message, int position, object value){
return ((Mcd.NumVal)as_number_ma(message, position, value)).asInt((string)message, (uint)position);
}
public static int AsIntAt(int position, object value){
return AsIntMessage("must be integer", position, value);
}
/// <summary>
/// Any non-zero flag counts as true.
/// </summary>
public static object BoolToValue(int flag){
if(flag == 0){
return null;
} else {
return Mpl.True.singleton;
}
}
/// <summary>
/// Origin is subtracted only when RuntimeOptions.strings_indexed_from_origin is set; otherwise the
/// index is used as given.
/// </summary>
public static int as_string_index_a(int position, int origin, object value){
int index = AsIntAt(position, value);
if(Mcd.RuntimeOptions.strings_indexed_from_origin) {
return index - origin;
} else {
return index;
}
}
public static object is_string(object value){
return value as string;
}
/// <summary>
/// Returns the first non-null operand itself rather than Mpl.True.singleton, so a truthy result may
/// be any object.
/// </summary>
public static object OrElse(object first, object second){
if(first != null){
return first;
} else {
return second;
}
}
/// <summary>
/// True only when exactly one operand is non-null; both null or both non-null give null.
/// </summary>
public static object Xor(object first, object second){
if(first == null){
if(second != null){
return Mpl.True.singleton;
}
return null;
}
if(second == null) {
return Mpl.True.singleton;
}
return null;
}
/// <summary>
/// Only NumVal against NumVal or string against string is compared; every other mix raises
/// "incomparable". Strings compare by ordinal code values, so "B" sorts before "a".
/// </summary>
public static int CompareGreaterEqualsInt(object left, object right){
if(left is Mcd.NumVal){
if(right is Mcd.NumVal){
return Mcd.NumVal.GreaterEqThan((Mcd.NumVal)left, (Mcd.NumVal)right) ? 1 : 0;
}
}
else if(left is string) {
if(right is string){
return string.CompareOrdinal((string)left, (string)right) >= 0 ? 1 : 0;
}
}
return (int)AppException.Raise("incomparable");
}
/// <summary>
/// The comparison yields 1 or 0, which Mcd.NumVal.ibv turns into the returned value.
/// </summary>
public static object GreaterEquals(object left, object right){
return Mcd.NumVal.ibv(CompareGreaterEqualsInt(left, right));
}
public static int CompareGreaterInt(object left, object right){
if(left is Mcd.NumVal){
if(right is Mcd.NumVal){
return Mcd.NumVal.GreaterThan((Mcd.NumVal)left, (Mcd.NumVal)right) ? 1 : 0;
}
}
else if(left is string) {
if(right is string){
return string.CompareOrdinal((string)left, (string)right) > 0 ? 1 : 0;
}
}
return (int)AppException.Raise("incomparable");
}
public static object GreaterThan(object left, object right){
return Mcd.NumVal.ibv(CompareGreaterInt(left, right));
}
public static int CompareLessEqualsInt(object left, object right){
if(left is Mcd.NumVal){
if(right is Mcd.NumVal){
return Mcd.NumVal.LessEqThan((Mcd.NumVal)left, (Mcd.NumVal)right) ? 1 : 0;
}
}
else if(left is string) {
if(right is string){
return string.CompareOrdinal((string)left, (string)right) <= 0 ? 1 : 0;
}
}
return (int)AppException.Raise("incomparable");
}
public static object LessEquals(object left, object right){
return Mcd.NumVal.ibv(CompareLessEqualsInt(left, right));
}
public static int CompareLessInt(object left, object right){
if(left is Mcd.NumVal){
if(right is Mcd.NumVal){
return Mcd.NumVal.LessThan((Mcd.NumVal)left, (Mcd.NumVal)right) ? 1 : 0;
}
}
else if(left is string) {
if(right is string){
return string.CompareOrdinal((string)left, (string)right) < 0 ? 1 : 0;
}
}
return (int)AppException.Raise("incomparable");
}
public static object LessThan(object left, object right){
return Mcd.NumVal.ibv(CompareLessInt(left, right));
}
/// <summary>
/// The plain call happens only when neither argument is a matrix; if either is, both go to
/// MatVal.vectorize.
/// </summary>
public static object VectorizeBinary(object function, object first, object second){
if(not_matrix(first) != null && not_matrix(second) != null) {
return ((Mpl.Run.Function)function).Call_2<object, object, object>(first, second);
} else {
return Mcd.MatVal.vectorize((Mpl.Run.Function)function, new object[]{first, second});
}
}
public static object as_string_a(int position, object value){
return Cast("must be string", position, value as string);
}
/// <summary>
/// Returns the NumVal's IsPureReal value as it is; non-numbers give null.
/// </summary>
public static object IsReal(object value){
Mcd.NumVal number = value as Mcd.NumVal;
if(number == null){
return null;
}
return number.IsPureReal;
}
/// <summary>
/// Non-NumVal values give null. Otherwise the result is true when the number is real, whole and
/// fits an int.
/// </summary>
public static object is_i4(object value){
Mcd.NumVal number = value as Mcd.NumVal;
if(number == null || number.IsPureReal == null){
return null;
}
// The real part goes to is_integral, which returns null instead of throwing when the value is out
// of int range.
return is_integral(number.Real);
}
public static object Cols(object matrix){
return ((Mcd.MatVal)matrix).Cols;
}
/// <summary>
/// Cols is unboxed as an int by IntEquals, and only a column count of 1 passes.
/// </summary>
public static object as_vector_ma(object message, int position, object value){
object matrix = as_matrix_ma(message, position, value);
if(IntEquals(Cols(matrix), 1) != null) {
return matrix;
} else {
return AppException.Raise((string)message, (uint)position);
}
}
public static object as_vector(object value){
return as_vector_ma("must be vector", 0, value);
}
public static object Push2(object vector, object value){
return ((Mcd.MatVal)as_vector(vector)).Push(value);
}
public static object reserve(object capacity){
return Mcd.MatVal.reserve(Mcd.NumVal.asInt(capacity));
}
/// <summary>
/// The three arguments arrive together as an object array, and all three must be non-matrices for
/// the direct call.
/// </summary>
public static object Vectorize3(object function, object arguments){
object[] items = (object[])arguments;
if(not_matrix(items[0]) != null && not_matrix(items[1]) != null && not_matrix(items[2]) != null) {
return ((Mpl.Run.Function)function).Call_3<object, object, object, object>(items[0], items[1], items[2]);
} else {
return Mcd.MatVal.vectorize((Mpl.Run.Function)function, items);
}
}
public static object Vectorize2(object function, object arguments){
object[] items = (object[])arguments;
if(not_matrix(items[0]) != null && not_matrix(items[1]) != null) {
return ((Mpl.Run.Function)function).Call_2<object, object, object>(items[0], items[1]);
} else {
return Mcd.MatVal.vectorize((Mpl.Run.Function)function, items);
}
}
/// <summary>
/// The _m, _a and _ma variants differ only in which of message and position they take. A missing
/// message falls back to the variant's fixed text and a missing position to 0.
/// </summary>
public static object as_range_ma(object message, int position, object value){
return Cast(message, position, Efi.Core.as_range(value));
}
public static object as_range_m(object message, object value){
return Cast(message, 0, Efi.Core.as_range(value));
}
public static object is_range(object value){
return Efi.Core.as_range(value);
}
public static object as_real_vector_m(object message, object value){
return as_real_vector_ma(message, 0, value);
}
public static object as_real_vector(object value){
return as_real_vector_ma("must be real vector", 0, value);
}
public static object as_vector_m(object message, object value){
return as_vector_ma(message, 0, value);
}
public static object as_vector_a(int position, object value){
return as_vector_ma("must be vector", position, value);
}
public static object AsIntegerMessage(object message, int position, object value){
return AsIntMessage(message, position, value);
}
public static int AsIntDefault(object message, object value){
return AsIntMessage(message, 0, value);
}
public static object AsIntegerDefault(object message, object value){
return AsIntDefault(message, value);
}
public static object AsIntegerAt(int position, object value){
return AsIntAt(position, value);
}
public static object AsInteger(object value){
return Mcd.NumVal.asInt(value);
}
public static object as_real_ma(object message, int position, object value){
return AsRealMessage(message, position, value);
}
public static double AsRealDefault(object message, object value){
return AsRealMessage(message, 0, value);
}
public static object as_real_m(object message, object value){
return AsRealDefault(message, value);
}
public static object as_real(object value){
return AsReal(value);
}
public static object as_string_ma(object message, int position, object value){
return Cast(message, position, value as string);
}
public static object as_string_m(object message, object value){
return Cast(message, 0, value as string);
}
public static object as_string(object value){
return Cast("must be string", 0, value as string);
}
public static object as_matrix_m(object message, object value){
return Cast(message, 0, value as Mcd.MatVal);
}
public static object as_matrix_a(int position, object value){
return Cast("must be matrix", position, value as Mcd.MatVal);
}
public static object is_matrix(object value){
return value as Mcd.MatVal;
}
public static object as_number_m(object message, object value){
return Cast(message, 0, value as Mcd.NumVal);
}
public static object as_number(object value){
return Cast("must be scalar", 0, value as Mcd.NumVal);
}
public static object is_number(object value){
return value as Mcd.NumVal;
}
public static object Imaginary(object number){
return ((Mcd.NumVal)number).Imag;
}
public static object RealPart(object number){
return ((Mcd.NumVal)number).Real;
}
/// <summary>
/// The comparison result becomes Mpl.True.singleton or null, instead of the NumVal that the
/// ibv-based versions return.
/// </summary>
public static object GreaterEqualsBool(object left, object right){
return BoolToValue(CompareGreaterEqualsInt(left, right));
}
public static object LessEqualsBool(object left, object right){
return BoolToValue(CompareLessEqualsInt(left, right));
}
public static int not_i4(int flag){
if(flag == 0){
return 1;
} else {
return 0;
}
}
/// <summary>
/// Negates object.Equals, with the same type-sensitive comparison and null rule as OpEquals.
/// </summary>
public static int NotEqualsInt(object left, object right){
return not_i4(left.Equals(right) ? 1 : 0);
}
public static object OpNotEquals(object left, object right){
return Mcd.NumVal.ibv(NotEqualsInt(left, right));
}
public static object NotEquals(object left, object right){
return Mcd.NumVal.ibv(NotEqualsInt(left, right));
}
public static object NotEqualsBool(object left, object right){
return BoolToValue(NotEqualsInt(left, right));
}
public static object Equal(object left, object right){
return Mcd.NumVal.ibv(left.Equals(right) ? 1 : 0);
}
public static object GreaterThanBool(object left, object right){
return BoolToValue(CompareGreaterInt(left, right));
}
public static object EqualBool(object left, object right){
return BoolToValue(left.Equals(right) ? 1 : 0);
}
public static object ComplexFromReals(object realPart, object imaginaryPart){
double re = (double)realPart;
double im = (double)imaginaryPart;
return new Mcd.NumVal(re, im);
}
/// <summary>
/// n counts back from the count in Field3. For start 0, step 2, count 6, n = 1 gives 0 + 2 * 5 =
/// 10, the last value; range_Nth with n = 0 gives the start.
/// </summary>
public static double range_NthLast(object rangeValue, int n){
Mpl.Range range = (Mpl.Range)rangeValue;
return range.Field1 + range.Field2 * (range.Field3 - n);
}
public static double range_Nth(object rangeValue, int n){
Mpl.Range range = (Mpl.Range)rangeValue;
return range.Field1 + range.Field2 * n;
}
/// <summary>
/// Field5 holds is_integral's result, so it is non-null only when start and step are both whole
/// numbers.
/// </summary>
public static object RangeIntegralFlag(object rangeValue){
Mpl.Range range = (Mpl.Range)rangeValue;
return range.Field5;
}
public static object range_is_integral(object value){
return RangeIntegralFlag(as_range(value));
}
public static object RangeFinalValue(object rangeValue){
Mpl.Range range = (Mpl.Range)rangeValue;
return range.Field4;
}
public static object range_final(object value){
return RangeFinalValue(as_range(value));
}
public static int RangeStepsCount(object rangeValue){
Mpl.Range range = (Mpl.Range)rangeValue;
return range.Field3;
}
public static int range_steps(object value){
return RangeStepsCount(as_range(value));
}
public static double RangeIncrementValue(object rangeValue){
Mpl.Range range = (Mpl.Range)rangeValue;
return range.Field2;
}
public static double range_increment(object value){
return RangeIncrementValue(as_range(value));
}
/// <summary>
/// The function gets each source item and the current state, and returns [item, newState]. Null
/// items are skipped but the state still advances. With three inputs yielding a, null, b, kept is 2
/// and the results array still has length 3.
/// </summary>
public static object LoopCollect(object function, object initial, object source){
int count = ((System.Array)source).Length;
object[] results = new object[count];
object state = initial;
int kept = 0;
for(int index = 0; index != count; index++){
object[] step = (object[])((Mpl.Run.Function)function).Call_2<object, object, object>(((object[])source)[index], state);
object item = step[0];
if(item != null) {
results[kept] = item;
kept = kept + 1;
}
state = step[1];
}
return new object[]{new MplVec(kept, results), state};
}
/// <summary>
/// Fills a new array of count slots with the same value reference.
/// </summary>
public static object replicateV(object value, int count){
object[] result = new object[count];
for(int index = count; index != 0; index--){
result[index - 1] = value;
}
return result;
}
public static object vector_f8(object list){
return RealVectorFrom(0, list);
}
/// <summary>
/// Same shape as IntVectorFrom, with elements unboxed as doubles.
/// </summary>
public static object RealVectorFrom(int offset, object list){
if(list == null){
return new double[offset];
}
ListNode node = (ListNode)list;
double item = (double)node.Field1;
object result = RealVectorFrom(offset + 1, node.Field2);
((double[])result)[offset] = item;
return result;
}
/// <summary>
/// The entry must be an Assignment. Its value is written into the array in place, and the same
/// array is returned for foldl to pass along.
/// </summary>
public static object assign(object array, object entry){
Assignment assignment = (Assignment)entry;
((object[])array)[assignment.Index] = assignment.Value;
return array;
}
public static object SetAll(object array, object entries){
return foldl(AssignFunction, array, entries);
}
/// <summary>
/// Slots with no entry stay null, and a later entry for the same index overwrites an earlier one.
/// </summary>
public static object array(int size, object entries){
return SetAll(new object[size], entries);
}
/// <summary>
/// The returned index + 1 becomes the next index in update's fold.
/// </summary>
public static int StoreIndexed(object array, int index, object value){
((object[])array)[index] = value;
return index + 1;
}
/// <summary>
/// This stores the list's elements at 0, 1, 2, ... with a left fold from 0 that threads the index
/// through StoreIndexed, and returns the count.
/// </summary>
public static object update(object array, object values){
return foldl(new Mpl.Run.Fn_clo<object>(StoreIndexedFunction, array, 3), 0, values);
}
/// <summary>
/// Slots beyond the list's length stay null, and a list longer than size throws
/// IndexOutOfRangeException.
/// </summary>
public static object clr_vec(int size, object values){
object result = new object[size];
update(result, values);
return result;
}
/// <summary>
/// The index must be a boxed int; the array is changed in place and returned.
/// </summary>
public static object Store(object array, object index, object value){
int position = (int)index;
((object[])array)[position] = value;
return array;
}
public static object Load(object array, object index){
int position = (int)index;
return ((object[])array)[position];
}
public static object vlength(object array){
return ((System.Array)array).Length;
}
public static object valloc(object size){
int count = (int)size;
return new object[count];
}
public static object tup2vec_1(object value){
return new object[]{value};
}
/// <summary>
/// Ignores value and returns a new empty array.
/// </summary>
public static object tup2vec_0(object value){
return new object[0];
}
public static object getcol(object matrix, object column){
return ((Mcd.MatVal)as_matrix(matrix)).Column(Mcd.NumVal.asInt(column));
}
/// <summary>
/// The checked cast throws for NaN, infinities and out-of-range values, and the catch turns that
/// into null. 3.0 gives true, while 2.5 casts to 2, which differs, so it gives null.
/// </summary>
public static object is_integral(double value){
try {
return BoolToValue(value == checked((int)value) ? 1 : 0);
}
catch(Exception){
return null;
}
}
public static object RealGreater(double left, double right){
return BoolToValue(left > right ? 1 : 0);
}
public static object RealLess(double left, double right){
return BoolToValue(left < right ? 1 : 0);
}
/// <summary>
/// Positions 1, 2 and 3 are reported for start, next and end respectively.
/// </summary>
public static object mkRange3(object start, object next, object end){
return range3(AsRealAt(1, start), AsRealAt(2, next), AsRealAt(3, end));
}
/// <summary>
/// This makes the range "start, next .. end": step next - start, the count of values from start to
/// end inclusive, the last of them, and whether start and step are both integral. The small
/// tolerance keeps the end from being lost to rounding, so 0, 0.1 .. 1 has 11 values. A range that
/// steps away from its end raises; start == next == end is the one-value range.
/// </summary>
public static object range3(double start, double next, double end){
double step = next - start;
// A zero step is allowed only when start equals end, which gives 0 steps and one value; otherwise
// -1 forces the raise. For 1, 3 .. 8, the step is 2 and steps is 3.5.
double steps = step == 0.0d ? (start == end ? 0.0d : -1.0d) : (end - start) / step;
// The condition is negated so that a NaN step count also fails and raises.
if(!(steps >= 0.0d)){
return AppException.Raise("range steps away from its end");
}
// Floors the step count and adds one for the start. For 1, 3 .. 8, floor(3.5) + 1 = 4 values: 1,
// 3, 5, 7.
int count = (int)System.Math.Floor(steps + 1e-10) + 1;
// The final value is start + step * (count - 1), which is 7 in the example above rather than the
// requested end 8.
return new Mpl.Range(start, step, count, new Mcd.NumVal(start + step * (count - 1)), is_integral(start) == null ? null : is_integral(step));
}
/// <summary>
/// The step is +1 or -1 toward end, so range2(5, 2) is 5, 4, 3, 2, and equal ends give one value.
/// </summary>
public static object range2(double start, double end){
double next = start <= end ? start + 1.0d : start - 1.0d;
return range3(start, next, end);
}
public static object mkRange2(object start, object end){
return range2(AsRealAt(1, start), AsRealAt(2, end));
}
public static object LessThanBool(object left, object right){
return BoolToValue(CompareLessInt(left, right));
}
public static object MakeTriple(object first, object second, object third){
return new object[]{first, second, third};
}
/// <summary>
/// reverse passes this through Flip, so the accumulator arrives as tail and the element as head.
/// </summary>
public static object ConsNode(object head, object tail){
return new ListNode(head, tail);
}
/// <summary>
/// Pairs throughout this class are two-element object arrays, read by First, Second, Swap and
/// uncurry.
/// </summary>
public static object MakePair(object first, object second){
return new object[]{first, second};
}
}}
