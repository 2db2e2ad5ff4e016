// Stand-in for the phone's launcher: starts MiniFlashLight on the stand-in phone, prints its screen, and
// reads one command a line: tap NAME, back, quit.
using System;
using WindowsPhone;

var phone = new Phone(typeof(MiniFlashLight.App), args.Length == 0 || args[0] != "light");
Console.WriteLine(phone.Screen());
string line;
while (!phone.Closed && (line = Console.ReadLine()) != null && line != "quit")
{
    if (line == "back") phone.Back();
    else if (!line.StartsWith("tap ") || !phone.Tap(line.Substring(4)))
    {
        Console.WriteLine("Commands: tap NAME (an x:Name or an app bar button's text), back, quit");
        continue;
    }
    Console.WriteLine(phone.Closed ? "The app is closed." : phone.Screen());
}
