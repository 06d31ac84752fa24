/*
 * Console loop that prints Pronto with the time between two back-to-back clock reads, then waits
 * for a key and repeats while R is pressed. The starting key value makes the first pass run.
 */
using CamadaDados;
using System;

namespace CamadaDados
{
    class Program
    {
        static void Main(string[] args)
        {
            try
            {
                ConsoleKeyInfo c = new ConsoleKeyInfo('R', ConsoleKey.R, false, false, false);
                while (c.Key == ConsoleKey.R)
                {
                    var d = DateTime.Now;
                    Console.WriteLine($"Pronto - {DateTime.Now - d}");
                    c = Console.ReadKey();
                    Console.WriteLine();
                }
            }
            catch (Exception x)
            {
                Console.WriteLine("Excecão: " + x.Message);
                Console.ReadKey();
            }
        }
    }
}
