using System;

/// <summary>
/// Plays the match read from standard input, one command a line, and prints what happens.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Arena arena = Arena.Build(Console.Out);
        string line;
        while ((line = Console.ReadLine()) != null)
            arena.Run(line);
        Console.WriteLine("winner: " + arena.flow.m_playerWinnerIndex);
    }
}
