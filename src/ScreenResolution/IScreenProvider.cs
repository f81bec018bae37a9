/*
 * Exposes a screen's width and height as integer properties.
 */
using UnityEngine;

namespace BelmeZa
{
    public interface IScreenProvider
    {
        int width { get; }
        int height { get; }
    }
}
