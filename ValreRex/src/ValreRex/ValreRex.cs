/*
 * Runs one activation: initialise the library, start activation, then poll once per second until
 * the native side reports done, printing a dot per wait. Each step runs only if the previous one
 * returned Success, and the exit code is 0 only when the last call made succeeded.
 */
using System;
using System.Threading;

namespace ValreRex
{
    /// <summary>
    ///   Sample usage of the GWControl library.
    /// </summary>
    class ValreRex
    {
        static int Main(string[] args)
        {
            GWControl.Result result = GWControl.Result.Failure;
            
            try
            {
                result = GWControl.Init();
                if (result != GWControl.Result.Success)
                {
                    Console.WriteLine("GWControl.Init() returned " + result);
                }
                else 
                {
                    result = GWControl.StartActivation();
                    if (result != GWControl.Result.Success)
                    {
                        Console.WriteLine("GWControl.StartActivation() returned " + result);
                    }
                    else
                    {
                        bool done = false;
                        // Calls IsDone directly rather than the Done property, so a failing query
                        // ends the loop and its Failure becomes the exit code.
                        while ((result = GWControl.IsDone(out done)) == GWControl.Result.Success && !done)
                        {
                            Console.Write(".");
                            Thread.Sleep(1000);
                        }
                    }
                }
            }

            catch (Exception e)
            {
                Console.WriteLine("Exception: " + e.Message);
            }

            return result == GWControl.Result.Success ? 0 : 1;
        }
    }
}
