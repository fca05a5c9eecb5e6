/*
 * Settings of the word-library update: the file servers that hold the word library.
 */
using UnityEngine;

public static class GameSettings
{
    private static readonly string[] WORD_LIB_URLS =
    {
        "http://res1.puzzlehost.example/wordMania",
        "http://res2.puzzlehost.example/wordMania",
    };

    /// <summary>
    /// Base URL of one of the word-library file servers, picked at random.
    /// </summary>
    public static string GetRandomUrl()
    {
        return WORD_LIB_URLS[Random.Range(0, WORD_LIB_URLS.Length)];
    }
}
