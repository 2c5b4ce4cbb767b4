using System;
using System.Linq;

namespace BullAndCow
{
    class Program
    {
        static void Main(string[] args)
        {
            Console.WriteLine("Вас приветствует игра 'Быки и коровы'");
            Console.WriteLine("");
            Console.WriteLine("");
            Console.WriteLine("");
            while (true)// цикл для новой игры
            {
             
                int[] arr_prog = new int[4]; // массив для числа программы 
                int[] arr_user = new int[4]; // массив для числа пользователя
                
                 
                for (int i = 0; i < 4; i++)
                {
                    while (true) // цикл исключает повторяющиеся числа программы
                    {
                        int num = GetRandomInt();
                        // The array starts as zeros, but GetRandomInt never returns 0, so those
                        // slots can't block a draw. Only the digits already chosen are excluded.
                        if (arr_prog.Contains(num))
                        {
                            continue;
                        }
                        else { arr_prog[i] = num; break; };

                    }
                }

                Console.WriteLine("Пожалуйста введите без пробелов 4 числа от 1 до 9. Числа не должны совпадать!");
                Console.WriteLine("");
                int step = 0;// обнуление номера хода

                while (true)
                {
                    while (true) // цикл исключает повторяющиеся числа пользователя
                    {
                        if (!NumEnter(arr_user)) { return; }
                        if (CheckArr(arr_user))
                        {
                            Console.WriteLine("");
                            break;
                        } else { Console.WriteLine("Числа не должны совпадать!");
                            Console.WriteLine(""); }

                    }

                    step++; // добавление номера текузего хода

                    Console.WriteLine(CheckProgUser(arr_prog, arr_user) + ". Ход - " + step);
                    Console.WriteLine("");

                    if (CheckWin(arr_prog, arr_user))
                    {
                        Console.WriteLine("Вы победили! Количество ходов - " + step);
                        Console.WriteLine("");
                        Console.WriteLine("");
                        break;
                    }



                }

                Console.WriteLine("Сыграть еще раз - Enter, выйти - q");
                string result = Console.ReadLine();
                Console.Clear();
                // Only an exact "q" or the end of input quits; Enter or any other text starts a new game.
                if (result == "q" || result == null) { break; }
            }
        }

        /// <summary>
        /// Winning means all four positions match.
        /// </summary>
        private static bool CheckWin(int[] arr_prog, int[] arr_user) // метод проверяет победил ли пользователь
        {
            int samePlaceNum = 0;
            for (int j = 0; j < 4; j++)
            {
                if (arr_prog[j] == arr_user[j])
                {
                    samePlaceNum++;
                }
            }
            if (samePlaceNum == 4)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the cow count (all shared digits, including correctly placed ones) and the bull
        /// count (correctly placed digits). Both arrays hold distinct digits, so each digit matches
        /// at most once. For example, 1234 against 1243 gives 4 cows and 2 bulls.
        /// </summary>
        private static string CheckProgUser(int[] arr_prog, int[] arr_user) // сравнивает 2 массива

        {
            int sameNum = 0; // количество совпадающих чисел
            int samePlaceNum = 0; // количество чисел на одном месте
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    if (arr_prog[i] == arr_user[j])
                    {
                        sameNum++;
                    }
                }
            }


            for (int i = 0; i < 4; i++)
            {

                if (arr_prog[i] == arr_user[i])
                {
                    samePlaceNum++;
                }

            }

            return "Коров: " + sameNum + ". Быков: " + samePlaceNum;

        }

        /// <summary>
        /// Loops until a line both parses as an integer and is exactly four characters between 1111
        /// and 9999 with no zero, or until the input ends. The length check rejects inputs that
        /// parse but carry a sign or surrounding spaces, such as "+1234" or " 1234".
        /// </summary>
        private static bool NumEnter(int[] arr) // проверяет ввод числа 
        {
            string enterStr;
            while (true)
            {
                int result = 0;
                enterStr = Console.ReadLine();
                if (enterStr == null) { return false; }
                Console.WriteLine("");
                if (Int32.TryParse(enterStr, out result))
                {
                    if (result >= 1111 & result <= 9999 & enterStr.Length == 4 & !enterStr.Contains('0')) { break; }
                    Console.WriteLine("Необходимо ввести 4 числа от 1 до 9!");
                    Console.WriteLine("");

                }
                else
                {
                    Console.WriteLine("Необходимо вводить только числа без пробелов!");
                    Console.WriteLine("");
                }
            }

            for (int i = 0; i < 4; i++)
            {
                // Each character is a single digit because the line passed the check above, so
                // this parse never fails.
                arr[i] = Int32.Parse(enterStr.Substring(i, 1));
            }
            // Valid input was read; false is returned above only when the input has ended.
            return true;
        }
        private static bool CheckArr(int[] arr) // метод проверяет есть ли повторяющиеся числа

        {

            // Every pair is checked twice, in both orders; any equal pair fails.
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    if (i != j)
                    {
                        if (arr[i] == arr[j]) { return false; }
                    }
                }

            }
            return true;
        }

        private static int GetRandomInt() // метод возвращает псевдослучайное число от 1 до 9
        {

            // A new generator is seeded on every call, so calls within the same millisecond return
            // the same digit. The retry loop in Main keeps drawing until the clock moves on.
            Random rnd = new Random(DateTime.Now.Millisecond);
            // The upper bound is exclusive, so the result is in the range 1 to 9.
            return rnd.Next(1, 10);

        }

    }
}
