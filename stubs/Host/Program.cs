// Stand-in for the phone: runs miviZo headless and talks on the console. Each line read is a
// command (see Phone.Command); "quit" or the end of the input stops it.
using System;
using System.Threading;

namespace miviZo.Host
{
    public static class Program
    {
        public static void Main()
        {
            var phone = new Phone();
            var running = true;
            var input = new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
                {
                    var command = line;
                    phone.Platform.Post(_ => phone.Command(command), null);
                }
                phone.Platform.Post(_ => running = false, null);
            }) { IsBackground = true };

            phone.Start();
            input.Start();
            while (running)
            {
                // The screen is printed once the queue is idle and it has changed.
                if (!phone.Platform.RunOne(TimeSpan.FromMilliseconds(100)) && phone.ChangedScreen() is string screen)
                    Console.Write(screen);
            }
        }
    }
}
