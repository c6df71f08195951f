/*
 * Decodes asset files into SkFrameBuffer objects by name and caches them in one static,
 * case-insensitive dictionary that every editor shares, so repeat lookups skip the disk. Missing
 * paths, read errors and failed decodes are cached as null too.
 */
using System;
using System.Collections.Generic;
using System.IO;
using quadaTro.Controls;
using quadaTro.Core.Panels;

namespace quadaTro.Forms.Panels;

/// <summary>
/// 素材解码缓存(按素材名,不区分大小写),各编辑器共用一份。
/// </summary>
internal static class PanelImages {
    private static readonly Dictionary<string, SkFrameBuffer?> cache =
        new(StringComparer.OrdinalIgnoreCase);

    public static SkFrameBuffer? Get(IPanelProfiles? profiles, string name) {
        if (string.IsNullOrEmpty(name) || profiles is null) {
            return null;
        }
        if (cache.TryGetValue(name, out var v)) {
            return v;
        }
        SkFrameBuffer? b = null;
        var path = profiles.AssetPath(name);
        if (path != null) {
            try {
                var x = new SkFrameBuffer();
                if (x.Decode(File.ReadAllBytes(path))) {
                    b = x;
                }
            } catch (Exception ex) when (ex is IOException or UnauthorizedAccessException) {
            }
        }
        // With more than 32 entries cached, the whole cache is cleared before the new entry is
        // added, which keeps its size bounded.
        if (cache.Count > 32) {
            cache.Clear();
        }
        cache[name] = b;
        return b;
    }
}
