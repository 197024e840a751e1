/*
 * Splits each typed line into a command word and the rest as its argument and turns it into engine
 * input. After a tap, click or key it steps one frame, so that input lasts that frame only. The
 * loop also ends at end of input or once the game sets Engine.quit.
 */
using System;
using UnityEngine;

// The host's frame loop: starts in the menu and plays the commands typed one a line.
Scenes.Start();
for (string line; !Engine.quit && (line = Console.ReadLine()) != null;)
{
    string[] word = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
    string command = word.Length > 0 ? word[0] : "";
    string argument = word.Length > 1 ? word[1].Trim() : "";
    if (command == "tap")
    {
        Engine.Tap();
        Engine.Frame();
    }
    else if (command == "wait" && float.TryParse(argument, out float seconds))
    {
        Engine.Wait(seconds);
    }
    else if (command == "click" && argument != "")
    {
        if (!Engine.Click(argument)) Console.WriteLine("no button " + argument + " on screen");
        Engine.Frame();
    }
    else if (command == "key" && (argument == "escape" || argument == "home"))
    {
        Engine.Key(argument == "escape" ? KeyCode.Escape : KeyCode.Home);
        Engine.Frame();
    }
    else if (command == "look")
    {
        Console.Write(Engine.Look());
    }
    else if (command == "quit")
    {
        break;
    }
    else if (command != "")
    {
        // A bad argument, such as "wait x", also lands here; blank lines do nothing.
        Console.WriteLine("commands: tap, wait SECONDS, click NAME, key escape, key home, look, quit");
    }
}
