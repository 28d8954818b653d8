/*
 * BingKuai variant whose effect count depends on the other side's living animals: 4 by default, 3
 * when two or three remain, and 2 when one remains.
 */
using UnityEngine;

public class XueQiu : BingKuai
{


    public XueQiu()
    {
    }

    protected override int GetEffCount()
    {
        int eff = 4;

        int currentCount = GameManager.Instance.RightAliveAnimalCount;
        if (this.gameObject.layer == LayerMask.NameToLayer(Layers._rightStone))
        {
            currentCount = GameManager.Instance.LeftAliveAnimalCount;
        }

        if (currentCount == 3 ||currentCount ==2)
        {
            eff = 3;
        }

        if (currentCount == 1)
        {
            eff = 2;
        }

        return eff;

    }


}
