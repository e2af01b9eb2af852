using System;
using UnityEngine;

/// <summary>
/// Key of WallPainter's cache of blended wall textures: the same two textures in the same order
/// give the same key.
/// </summary>
public struct TextureCombination : IEquatable<TextureCombination>
{
    Texture texture1;
    Texture texture2;

    public TextureCombination(Texture texture1, Texture texture2)
    {
        this.texture1 = texture1;
        this.texture2 = texture2;
    }

    public bool Equals(TextureCombination other)
    {
        return ReferenceEquals(texture1, other.texture1) && ReferenceEquals(texture2, other.texture2);
    }

    public override bool Equals(object obj)
    {
        return obj is TextureCombination && Equals((TextureCombination)obj);
    }

    public override int GetHashCode()
    {
        return HashCode.Combine(texture1, texture2);
    }
}
