/*
 * Joins words into a space-separated command and splits a command back at each space.
 */
using System.Collections.Generic;

namespace Framework.Utils.Serialization
{
    public class Parcer
    {
        public static string ListToCommand(List<string> array)
        {
            string command = "";
            foreach (string cmdSplitter in array)
            {
                command += cmdSplitter + " ";
            }
            return command;
        }

        /// <summary>
        /// Every space ends a token, so "a  b" gives "a", "" and "b". The trailing space that
        /// ListToCommand appends adds no token: "a b " gives "a" and "b".
        /// </summary>
        public static List<string> ParceCommand(string command)
        {
            List<string> commandParced = new List<string>();
            string c = "";

            for (int i = 0; i < command.Length; i++)
            {
                string cmdSplitter = "";
                for (; i < command.Length; i++)
                {
                    c = command[i] + "";
                    if (c == " ") break;
                    cmdSplitter += c;
                }
                commandParced.Add(cmdSplitter);
            }
            return commandParced;
        }
    }
}
