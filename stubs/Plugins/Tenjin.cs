// Stand-in for the Tenjin install analytics plug-in, whose server can't be reached here: one
// BaseTenjin per API key, and a connection prints the key it connects with.
using System;
using System.Collections.Generic;

public class BaseTenjin
{
    private readonly string _apiKey;

    internal BaseTenjin(string apiKey) { _apiKey = apiKey; }

    public void Connect() { Console.WriteLine("Tenjin: connects with key " + _apiKey); }
}

public static class Tenjin
{
    private static readonly Dictionary<string, BaseTenjin> instances = new Dictionary<string, BaseTenjin>();

    public static BaseTenjin getInstance(string apiKey)
    {
        if (!instances.TryGetValue(apiKey, out BaseTenjin instance))
        {
            instance = new BaseTenjin(apiKey);
            instances[apiKey] = instance;
        }
        return instance;
    }
}
