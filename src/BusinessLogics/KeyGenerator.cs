using System;
using System.Text;

namespace BusinessLogics
{
    /// <summary>
    /// Makes activation keys: random characters followed by three check characters.
    /// </summary>
    public class KeyGenerator
    {
        private const string Alphabet = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
        private const int CheckLength = 3;

        /// <summary>
        /// Shared by all generators, so two generators made one after the other give different keys.
        /// </summary>
        private static readonly Random Random = new Random();

        // генерация ключа из length случайных символов и трёх контрольных
        public string GenerateKey(int length)
        {
            StringBuilder key = new StringBuilder();
            int sum = 0;
            lock (Random)
            {
                for (int position = 1; position <= length; position++)
                {
                    int index = Random.Next(Alphabet.Length);
                    sum += position * index;
                    key.Append(Alphabet[index]);
                }
            }

            // The sum modulo 36^3: its lowest three base-36 digits, most significant first.
            char[] check = new char[CheckLength];
            for (int i = CheckLength - 1; i >= 0; i--)
            {
                check[i] = Alphabet[sum % Alphabet.Length];
                sum /= Alphabet.Length;
            }
            return key.Append(check).ToString();
        }
    }
}
