/*
 * Cream component that records which kind of item it decorates (creamType), its flavour (type,
 * exposed through Type) and a placement offset.
 */
using UnityEngine;

public class CreamLayer : MonoBehaviour, IType<CreamType>
{
    public CreamLayerType creamType;
    public Vector3 creamLayerPosition;

    [SerializeField] public CreamType type;

    public CreamType Type
    {
        get => type;
        set => type = value;
    }
}
