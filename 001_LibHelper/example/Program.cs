/*
 * Runs one licence registration from six command-line arguments, in the usage order, and prints
 * whether it succeeded and the error message.
 */
using System;

namespace Example
{
    // Usage: Example.exe <key> <email> <requestType> <productId> <url> <productType>
    class Program
    {
        static void Main(string[] args)
        {
            bool result = LibHelper.LibHelper.Reg(args[0], args[1], args[2], args[3], args[4], args[5]);
            Console.WriteLine("Reg: " + result);
            Console.WriteLine("ActivationErrorMsg: " + LibHelper.LibHelper.ActivationErrorMsg);
        }
    }
}
