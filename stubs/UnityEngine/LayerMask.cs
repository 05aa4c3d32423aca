// Stand-in for Unity's LayerMask: a bit set of layers (bit n = GameObject.layer n), convertible to and from int.
namespace UnityEngine
{
    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;

        public static implicit operator LayerMask(int bits) => new LayerMask { value = bits };

        public override string ToString() => value.ToString();
    }
}
