using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Example
{
    /// <summary>
    /// Does Unity's part: opens scene 0, then reads one command a line, runs the frames it asks for
    /// and prints what the screen shows.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            GameScene.Open();
            Console.WriteLine(Hud());

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0)
                    continue;

                if (words[0] == "look" && words.Length == 1)
                    Look();
                else if (Run(words))
                    Console.WriteLine(Hud());
                else
                    Console.WriteLine($"unknown or malformed, skipped: {line.Trim()}");
            }
        }

        /// <summary>
        /// Sets the input that a command gives and runs its frames; false for a line that is no
        /// command.
        /// </summary>
        private static bool Run(string[] words)
        {
            var numbers = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out var n) ? n : float.NaN).ToArray();
            var pair = words.Length == 3 && !numbers.Any(float.IsNaN);
            var frames = 1;

            switch (words[0])
            {
                case "click" when pair:
                    Input.mousePosition = new Vector3(numbers[0], numbers[1], 0);
                    Input.PressMouseButton(0);
                    break;
                case "mouse" when pair:
                    Input.mousePosition = new Vector3(numbers[0], numbers[1], 0);
                    break;
                case "axis" when pair:
                    Input.SetAxis("Horizontal", numbers[0]);
                    Input.SetAxis("Vertical", numbers[1]);
                    break;
                case "key" when words.Length == 2 && Enum.TryParse(words[1], out KeyCode key) && Enum.IsDefined(key):
                    Input.PressKey(key);
                    break;
                case "wait" when words.Length == 2 && int.TryParse(words[1], out frames) && frames > 0:
                    break;
                default:
                    return false;
            }

            for (var i = 0; i < frames; i++)
                Engine.RunFrame();

            return true;
        }

        public static string Hud()
            => string.Join("  ", Object.FindObjectsOfType<TMP_Text>().Select(t => $"{t.name} {t.text}"));

        private static void Look()
        {
            Console.WriteLine($"camera at {Object.FindObjectOfType<Camera>().transform.position}");
            foreach (var renderer in Object.FindObjectsOfType<Renderer>())
                Console.WriteLine($"{renderer.name} at {renderer.transform.position} scale {renderer.transform.lossyScale} {renderer.material.name}");
            var shown = Object.FindObjectOfType<Animator>().GetBool("Anim");
            Console.WriteLine($"end screen {(shown ? "shown" : "hidden")}");
        }
    }
}
