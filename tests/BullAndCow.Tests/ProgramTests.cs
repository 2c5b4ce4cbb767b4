/*
 * Plays the console game end to end by reflecting into Program, redirecting Console output to a
 * StringWriter and Console input to a scripted Player. Player reads that same writer to tell when
 * a game has ended, so input depends on what Main has printed so far. Each test runs Main through
 * Run, then checks the printed turn lines with the Answers regex and the messages, or calls the
 * scoring method directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Xunit;

namespace BullAndCow.Tests
{
    public class ProgramTests
    {
        /// <summary>
        /// Null marks a Play step because the script's real lines are strings, and the == check
        /// against Peek matches only this marker.
        /// </summary>
        const string Play = null; // in a script: guess until the game asks to play again
        const string Prompt = "Сыграть еще раз - Enter, выйти - q";
        static readonly Type Program = Type.GetType("BullAndCow.Program, BullAndCow");

        /// <summary>
        /// Feeds Main the script's lines. At each Play it guesses the four-digit numbers of distinct
        /// digits 1 to 9 in order until the output ends with the replay prompt. Asking for more
        /// than the script holds throws, so a broken game fails instead of looping for ever.
        /// </summary>
        class Player : TextReader
        {
            /// <summary>
            /// Counts 1234 to 9876 (1234 + 8643 - 1), keeping the 3024 numbers with no zero and
            /// four distinct digits, in ascending order.
            /// </summary>
            static readonly string[] Guesses = Enumerable.Range(1234, 8643).Select(n => n.ToString())
                .Where(s => !s.Contains('0') && s.Distinct().Count() == 4).ToArray();
            readonly Queue<string> script;
            readonly StringWriter output;
            /// <summary>
            /// Holds the next index into Guesses while a Play step runs; -1 means the next input
            /// comes from the script.
            /// </summary>
            int guess = -1;

            public Player(StringWriter output, string[] script)
            {
                this.output = output;
                this.script = new Queue<string>(script);
            }

            public override string ReadLine()
            {
                var text = output.GetStringBuilder();
                string tail = Prompt + Environment.NewLine;
                // The prompt must end the output, followed by a newline, so a prompt printed
                // earlier in the same run does not end a later game.
                bool prompted = text.Length >= tail.Length && text.ToString(text.Length - tail.Length, tail.Length) == tail;
                if (guess >= 0 && !prompted)
                {
                    return Guesses[guess++];
                }
                // The Play marker stays queued while guessing so Peek keeps seeing it; it is
                // dropped only once that game has asked to play again.
                if (guess >= 0) { script.Dequeue(); guess = -1; }
                if (script.Peek() == Play) { guess = 1; return Guesses[0]; }
                return script.Dequeue();
            }
        }

        static string Run(params string[] script)
        {
            var output = new StringWriter();
            Console.SetOut(output);
            Console.SetIn(new Player(output, script));
            // Main is non-public and static, so it is found with these flags and invoked with an
            // empty argument array.
            Program.GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { new string[0] });
            return output.ToString();
        }

        static MatchCollection Answers(string game)
        {
            return Regex.Matches(game, @"Коров: (\d)\. Быков: (\d)\. Ход - (\d+)");
        }

        [Fact]
        public void GameIsPlayedToWinThenEnterPlaysAgainAndQQuits()
        {
            // Splitting on the prompt gives one part per finished game plus the text after the
            // last prompt, which is why the check expects three parts.
            string[] games = Run(Play, "", Play, "q").Split(Prompt);

            Assert.Equal(3, games.Length);
            foreach (string game in games.Take(2))
            {
                var answers = Answers(game);
                // Turn numbers must run 1, 2, 3 and so on with no gaps.
                Assert.Equal(Enumerable.Range(1, answers.Count), answers.Select(a => int.Parse(a.Groups[3].Value)));
                Assert.StartsWith("Коров: 4. Быков: 4", answers.Last().Value);
                Assert.Contains("Вы победили! Количество ходов - " + answers.Count + Environment.NewLine, game);
            }
        }

        [Fact]
        public void BadInputGetsItsMessageAndCountsNoTurn()
        {
            string output = Run("abc", "0123", "+1234", "1123", Play, "q");

            var messages = output.Split(Environment.NewLine).Where(l => l.StartsWith("Необходимо") || l.StartsWith("Числа"));
            Assert.Equal(new[] {
                "Необходимо вводить только числа без пробелов!",
                "Необходимо ввести 4 числа от 1 до 9!",
                "Необходимо ввести 4 числа от 1 до 9!",
                "Числа не должны совпадать!" }, messages);
            var answers = Answers(output);
            // Four rejected inputs come before the first scored guess, so that guess being turn 1
            // shows that they counted no turn.
            Assert.Equal("1", answers.First().Groups[3].Value);
            Assert.Contains("Количество ходов - " + answers.Count + Environment.NewLine, output);
        }

        [Fact]
        public void CowsCountPlacedDigitsTooAndBullsOnlyPlacedOnes()
        {
            var check = Program.GetMethod("CheckProgUser", BindingFlags.NonPublic | BindingFlags.Static);

            // Digits 1243 against 1234 share all four digits but match in only the first two
            // places, giving four cows and two bulls.
            Assert.Equal("Коров: 4. Быков: 2", check.Invoke(null, new object[] { new[] { 1, 2, 4, 3 }, new[] { 1, 2, 3, 4 } }));
        }
    }
}
