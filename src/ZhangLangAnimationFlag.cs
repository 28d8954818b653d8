/*
 * Flies a marker toward a board's woodM at speed units per second. On arrival, if no
 * DazuihuaChangeTexture exists under the target, it creates a flag there and sets the knot's
 * DaZuiHuaLevel to 1. Otherwise it raises the level by one and passes the new level to
 * ChangeStrength. The marker then destroys itself.
 */
using UnityEngine;

public class ZhangLangAnimationFlag : MonoBehaviour
{
    Transform target;

    bool isMove;

    public GameObject flag;
    public float speed = 20;

    void Update()
    {
        if (isMove)
        {
            //飞向目标
            Vector3 offset = (target.position - this.transform.position).normalized;
            this.transform.position += offset*speed*Time.deltaTime;
            // Euler angles are reset every frame, so the marker stays upright whatever its
            // parent's rotation.
            this.transform.eulerAngles = Vector3.zero;
            if (Vector3.Distance(target.position, this.transform.position) < 0.05f)
            {
                if (!target.GetComponentInChildren<DazuihuaChangeTexture>())
                {
                    GameObject newFlag = Instantiate(flag, target.position, Quaternion.identity) as GameObject;
                    newFlag.transform.SetParent(target);
                    newFlag.name = "ZhanglangFlag";
                    target.GetComponent<knotATKAndDamage>().DaZuiHuaLevel = 1;
                }else
                {
                    target.GetComponent<knotATKAndDamage>().DaZuiHuaLevel += 1;
                    if (target.GetComponentInChildren<DazuihuaChangeTexture>() != null)
                    {
                        target.GetComponentInChildren<DazuihuaChangeTexture>().ChangeStrength(target.GetComponent<knotATKAndDamage>().DaZuiHuaLevel);
                    }
                }
                isMove = false;
                Destroy(gameObject);
            }

        }
    }
    public void StartMove(Transform board)
    {
        // StartMove assumes the given transform has a parent with a woodM child.
        target = board.parent.Find("woodM");
        isMove = true;
        // Parenting to the board makes the marker travel along with it, while the movement in
        // Update steers toward woodM in world space.
        transform.SetParent(board);
        this.gameObject.name = "ZhanglangAnimationFlag";
    }
}
