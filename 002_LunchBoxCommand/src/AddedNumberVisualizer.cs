/*
 * Emits floating number labels through an object pool built lazily from a serialized prefab. Each
 * Emit takes an instance parented to this transform and hands the number to its AddedNumber.
 */
using UnityEngine;

public class AddedNumberVisualizer : MonoBehaviour
{
    [SerializeField]
    private GameObject addedNumberPrefab;

    private Pool _addedNumberPool;
    /// <summary>
    /// Created on first use so the prefab field is already assigned, with 5 instances to prepare.
    /// </summary>
    private Pool addedNumberPool
    {
        get
        {
            if (this._addedNumberPool == null)
            {
                this._addedNumberPool = Pool.GetObjectPool(this.addedNumberPrefab);
                this._addedNumberPool.prepareCount = 5;
            }
            return this._addedNumberPool;
        }
    }

    public void Emit(int number, float offsetY, float time, int depth)
    {
        GameObject instance = this.addedNumberPool.GetInstance(base.transform);
        if (instance == null)
        {
            return;
        }
        AddedNumber component = instance.GetComponent<AddedNumber>();
        component.Emit(number, offsetY, time, depth);
    }
}
