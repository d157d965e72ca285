/*
 * Picks items at random in proportion to the weights given to Add.
 */
using System.Collections.Generic;


public class RandomPicker<T>
{
    public List<T> objects = new List<T>();
    public List<float> weights = new List<float>();

    private float totalWeight;

    public void Add(T ob, float weight)
    {
        totalWeight += weight;
        objects.Add(ob);
        weights.Add(weight);
    }

    public T Pick()
    {
        float dice = ModelUtils.FloatRand(0, totalWeight);
        int i = 0;
        // Subtracts weights in Add order until the roll fits; with weights 2 and 3, a roll of 4
        // picks the second item.
        while (i < weights.Count && dice > weights[i])
        {
            dice -= weights[i];
            i++;
        }
        return objects[i];
    }
}
