using System;
using CheatCode.NES;

namespace Example
{
    /// <summary>
    /// Prints both forms of the NES Game Genie code given as the argument, for example
    /// "SXIOPO = 91D9:AD", or why the library refuses it.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            try
            {
                var code = new GameGenie(args[0]);
                Console.WriteLine($"{code} = {code.ToString(false)}");
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }
    }
}
