// Starts the stand-ins for the program's outside services, MongoStub and LaunchLibraryStub.
using System;
using System.Threading;

namespace Stubs
{
    public static class StandIns
    {
        public static void Start()
        {
            MongoStub.Start();
            LaunchLibraryStub.Start();
        }

        static void Main()
        {
            Start();
            Console.WriteLine("Stand-ins running.");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
