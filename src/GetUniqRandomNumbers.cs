using System.Collections.Generic;

public static class GetUniqRandomNumbers
{
    /// <summary>
    /// Draws count different whole numbers from min to max inclusive, in random order.
    /// </summary>
    public static IEnumerable<int> GetNumbers(int min, int max, int count)
    {
        List<int> numbers = new List<int>();
        for (int i = min; i <= max; i++)
        {
            numbers.Add(i);
        }

        // 先頭から count 個だけ並べ替える
        for (int i = 0; i < count; i++)
        {
            int j = UnityEngine.Random.Range(i, numbers.Count);
            int tmp = numbers[i];
            numbers[i] = numbers[j];
            numbers[j] = tmp;
        }

        return numbers.GetRange(0, count);
    }
}
