// Calls a few parts of McdRun.values the way a compiled program does, on its own data.
using System;
using Mpl.Run;
using McdRun;

// A list fold: the sum of 1 .. 5.
object list = values.ListFromArray(new object[] { 1, 2, 3, 4, 5 });
Console.WriteLine($"sum [1..5] = {((Function)values.sum).Call_1<object, object>(list)}");

// A 2 by 3 matrix built from a list of reals (column by column) and read back.
object reals = values.ListFromArray(new object[] { 1.0, 2.0, 3.0, 4.0, 5.0, 6.0 });
object matrix = values.MatrixFromList(2, reals);
Console.WriteLine($"matrix {values.Rows(matrix)}x{values.Cols(matrix)}, element (1, 2) = {values.GetElement2(matrix, new Mcd.NumVal(1), new Mcd.NumVal(2))}");

// A range loop: the squares of 0, 2 .. 8, each stored at its own index.
object squares = values.rng_loop_1(values.mkRange3(new Mcd.NumVal(0), new Mcd.NumVal(2), new Mcd.NumVal(8)), null,
   new StaticFunction(new F<object, object>(i => i), 1),
   new StaticFunction(new F<object, object>(i => new Mcd.NumVal(Math.Pow(((Mcd.NumVal)i).Real, 2))), 1));
Console.Write("squares of 0, 2 .. 8:");
foreach (uint i in new uint[] { 0, 2, 4, 6, 8 }) Console.Write($" {((Mcd.MatVal)squares).mcd_get_1(i)}");
Console.WriteLine();

// A cast that fails with its message and argument position.
try {
   values.as_string_a(2, new Mcd.NumVal(7));
} catch (AppException e) {
   Console.WriteLine($"as_string_a(2, 7) fails: {e.Message} (argument {e.Position})");
}
