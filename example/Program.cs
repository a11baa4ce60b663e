// The host's part: starts the app on the device at its first page and feeds it the user's commands.
using System;
using Microsoft.Phone;

public static class Program
{
    public static void Main()
    {
        Device device = Device.Start(() => new telvanor.App(), "/MainPage.xaml");
        Console.Write(device.Screen());
        string line;
        while (!device.Closed && (line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0)
                continue;
            Console.WriteLine("> " + line);
            Console.Write(device.Do(line));
            if (line.Trim() == "quit")
                break;
        }
    }
}
