/*
 * Reads a player's commands from standard input on a background thread and plays them on the main
 * thread, while the game advances at the fixed step Host.Step. Each line is parsed in Run and
 * handed to Host or to SceneManager and PlayerLoop, and any answer is printed. The loop ends on
 * quit, or once input has closed and every queued line has been taken; PlayerLoop.Quit runs after
 * that.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace GameHost
{
    // Starts the game and plays the commands a player types, one a line:
    // tap NAME | drag FROM TO | stick X Y | type NAME TEXT | wait SECONDS | tree | scene NAME | home | return | quit
    static class Program
    {
        static void Main()
        {
            // The reader thread adds lines and the main loop only polls with TryTake, so frames
            // keep running while no line is waiting.
            var commands = new BlockingCollection<string>();
            new Thread(() =>
            {
                string line;
                while ((line = System.Console.ReadLine()) != null) commands.Add(line);
                // ReadLine gives null at the end of input; CompleteAdding lets the loop tell "no
                // line yet" from "no more lines". IsBackground keeps a thread blocked in ReadLine
                // from holding the process open after quit.
                commands.CompleteAdding();
            }) { IsBackground = true }.Start();

            Host.Start();
            var clock = Stopwatch.StartNew();
            // next adds one fixed step per frame from the stopwatch's start. After 3 frames it is
            // 0.1 s; with 0.08 s elapsed the loop sleeps 0.02 s. When behind, it skips sleeping
            // until it catches up.
            double next = 0;
            while (true)
            {
                if (commands.TryTake(out var line))
                {
                    // At most one command is taken per frame; wait runs its own frames inside
                    // Host.Wait.
                    if (!Run(line.Trim())) break;
                }
                else if (commands.IsCompleted) break;
                Host.Frame();
                next += Host.Step;
                var sleep = next - clock.Elapsed.TotalSeconds;
                if (sleep > 0) Thread.Sleep(TimeSpan.FromSeconds(sleep));
            }
            PlayerLoop.Quit();
        }

        static bool Run(string line)
        {
            if (line.Length == 0) return true;
            System.Console.WriteLine("> " + line);
            // The line is trimmed and non-empty here, so words[0] always exists; repeated spaces
            // give no empty words.
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            string answer = null;
            // A wrong word count or an unparsable number fails its case guard and falls to the
            // usage text in default.
            switch (words[0])
            {
                case "tap" when words.Length == 2:
                    answer = Host.Tap(words[1]);
                    break;
                case "drag" when words.Length == 3:
                    answer = Host.Drag(words[1], words[2]);
                    break;
                // InvariantCulture makes "0.5" parse with a dot whatever the machine's locale.
                case "wait" when words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var s):
                    Host.Wait(s);
                    break;
                case "tree":
                    answer = Host.Tree();
                    break;
                case "stick" when words.Length == 3 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var x)
                                                    && float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out var y):
                    answer = Host.Stick(x, y);
                    break;
                case "type" when words.Length >= 2:
                    // The text is the rest of the raw line after the name, so inner spaces are
                    // kept: "type Name  hi there" gives "hi there". With only two words it is the
                    // empty string.
                    answer = Host.Type(words[1], line.Substring(line.IndexOf(words[1], line.IndexOf(words[0]) + words[0].Length) + words[1].Length).Trim());
                    break;
                case "scene" when words.Length == 2:
                    SceneManager.LoadScene(words[1]);
                    break;
                case "home":
                    PlayerLoop.Pause(true);
                    break;
                case "return":
                    PlayerLoop.Pause(false);
                    break;
                case "quit":
                    return false;
                default:
                    answer = "commands: tap NAME | drag FROM TO | stick X Y | type NAME TEXT | wait SECONDS | tree | scene NAME | home | return | quit";
                    break;
            }
            // TrimEnd stops Tree's trailing newline from printing a blank line.
            if (answer != null) System.Console.WriteLine(answer.TrimEnd('\n'));
            return true;
        }
    }
}
