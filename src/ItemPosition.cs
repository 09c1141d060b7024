/*
 * Acts as a placement marker: at Start it takes a pooled object of the chosen item type at this
 * transform's position, rotation and parent. getItemType maps each ItemType to a prefab held by
 * ObjectHolder and picks crystal colours at random. If the pooled object has a RecyclableObject,
 * this marker object is passed to it so the spawned item can relate back to where it was placed.
 */
using System;
using UnityEngine;

public class ItemPosition : MonoBehaviour {

    public ItemType itemType;
    public Color mColor;
    void Start () {
        // ObjectHolder is checked first because getItemType reads it without a check; a null
        // prefab, from an unmapped type, skips allocation.
        if (ObjectHolder.Instance && getItemType(itemType))
        {
            // getItemType is called again here, so for crystals a fresh colour is rolled and may
            // differ from the one checked above.
            GameObject obj = ObjectPoolMgr.Instance.AllocObject(getItemType(itemType), transform.position, transform.rotation, transform.parent);

            if (obj.GetComponent<RecyclableObject>())
            {
                obj.GetComponent<RecyclableObject>().SetObjectStatus(this.gameObject);
            }


        }

    }






    public GameObject getItemType(ItemType type)
    {
        GameObject obj = null;
        switch (type)
        {
            


            case ItemType.Coin:
                obj = ObjectHolder.Instance.pfbCoin;
                break;

            

            case ItemType.Coin_Spring:
                obj = ObjectHolder.Instance.pfbCoinSpring;
                break;



            

			case ItemType.Crystal:
				// Random.Range with int bounds excludes the upper bound, giving 1, 2 or 3, so the
				// default branch is never reached.
				int crystal_type = UnityEngine.Random.Range(1, 4);
				switch(crystal_type)
				{
                    case 1:
						obj = ObjectHolder.Instance.pfbCrystalBlue;
						break;
                    case 2:
						obj = ObjectHolder.Instance.pfbCrystalRed;
						break;
                    case 3:
						obj = ObjectHolder.Instance.pfbCrystalPurple;
						break;
                    default:
						obj = ObjectHolder.Instance.pfbCrystalBlue;
						break;
				}
				break;



            case ItemType.Crystal_Spring:
				int crystal_spring_type = UnityEngine.Random.Range(1, 4);
				switch(crystal_spring_type)
				{
                    case 1:
						obj = ObjectHolder.Instance.pfbCrystalBlueSpring;
						break;
                    case 2:
						obj = ObjectHolder.Instance.pfbCrystalRedSpring;
						break;
                    case 3:
						obj = ObjectHolder.Instance.pfbCrystalPurpleSpring;
						break;
                    default:
						obj = ObjectHolder.Instance.pfbCrystalBlueSpring;
						break;
				}
				break;





            case ItemType.Bomb:
                obj = ObjectHolder.Instance.pfbBomb;
                break;


            case ItemType.Bomb_Big:
                obj = ObjectHolder.Instance.pfbBombBig;
                break;


            case ItemType.Bomb_Spring:
                obj = ObjectHolder.Instance.pfbBombSpring;
                break;




            

            case ItemType.Box:
                obj = ObjectHolder.Instance.pfbBox;
                break;





            case ItemType.Enemy_01:
                obj = ObjectHolder.Instance.pfbEnemy01;
                break;




            case ItemType.Trap_Nail:
                obj = ObjectHolder.Instance.pfbTrapNail;
                break;

            case ItemType.Missile:
                obj = ObjectHolder.Instance.pfbMissile;
                break;



            // Unlisted types return null, which Start treats as nothing to spawn.
            default:

                break;

        }
        return obj;
    }
}
