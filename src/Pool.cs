/*
 * Keeps reusable copies of one prefab as children. Start makes insCount inactive copies, and
 * GetObject places and activates the first inactive child.
 */
using UnityEngine;

public class Pool : MonoBehaviour
{
    [SerializeField] GameObject insObj;

    public int insCount = 20;
    Transform pool;

    private void Start()
    {
        pool = this.transform;

        for(int i = 0; i < insCount; i++)
        {
            var obj = Instantiate(insObj, transform.position, Quaternion.identity, pool);
            obj.SetActive(false);
        }
    }

    public GameObject GetObject(Vector3 pos, Quaternion qua)
    {
        foreach (Transform obj in pool)
        {
            if (!obj.gameObject.activeSelf)
            {
                obj.SetPositionAndRotation(pos, qua);
                obj.gameObject.SetActive(true);
                return obj.gameObject;
            }
        }

        // With no free child the pool grows; the new copy is parented here and stays active, so it
        // counts as in use.
        var newObj = Instantiate(insObj, pos, qua, pool);

        return newObj;
    }
}
