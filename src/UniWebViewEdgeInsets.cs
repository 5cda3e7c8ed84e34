/*
 * Serializable set of four integer insets compared by value: Equals matches all four sides on the
 * same type, and both operators call Equals.
 */
using UnityEngine;

[System.Serializable]
public class UniWebViewEdgeInsets {
    public int top;
    public int left;
    public int bottom;
    public int right;

    public UniWebViewEdgeInsets(int aTop, int aLeft, int aBottom, int aRight) {
        top = aTop;
        left = aLeft;
        bottom = aBottom;
        right = aRight;
    }

    public override int GetHashCode() {
        // The hash is the sum of the sides, so equal insets hash alike, and (1,2,3,4) and
        // (4,3,2,1) also share a hash of 10.
        return (top+left+bottom+right).GetHashCode();
    }

    public override bool Equals(object obj)
    {
        if ((obj == null) || (! this.GetType().Equals(obj.GetType()))) {
            return false;
        } else {
            UniWebViewEdgeInsets insets = (UniWebViewEdgeInsets)obj;
            return (top==insets.top) && (left==insets.left) && (bottom==insets.bottom) && (right==insets.right);
        }
    }

    public static bool operator == (UniWebViewEdgeInsets inset1, UniWebViewEdgeInsets inset2) {
        return inset1.Equals(inset2);
    }
    public static bool operator != (UniWebViewEdgeInsets inset1, UniWebViewEdgeInsets inset2) {
        return !inset1.Equals(inset2);
    }

}
