/*
 * Returns one of the Inspector-assigned cat sprites by its 1-based id.
 */
using UnityEngine;

public class AllCatSprite: SingletonMono<AllCatSprite> 
{
    [SerializeField] Sprite [] CatSprite = new Sprite[40];

    private void Start()
    {

    }

    public Sprite GetCatSprite(int id)
    {
        return CatSprite[id - 1];
    }

}
