/*
 * Joins slash-separated data paths and resolves '.' and '..' segments.
 */
using System;
using System.Linq;

namespace Valvador.Data
{
    public static class DataPath
    {

        // combine two path. If path2 starts with '/', means it's absolute path, path2 will be returned
        public static string Combine(string path1, string path2)
        {
            if (path2.StartsWith ("/") || string.IsNullOrEmpty (path1))
            {
                return path2;
            }

            var path = path1;

            if (!path.EndsWith ("/"))
            {
                path += '/';
            }

            path += path2;

            // Joining 'a/b' and '../c' gives 'a/b/../c', where '..' drops 'b', yielding 'a/c'.
            // Empty segments are kept, so a leading slash in path1 survives.
            string[] paths = path.Split ('/');
            string[] retval = new string[paths.Length];
            int ri = 0;
            
            foreach (var p in paths)
            {
                if(p=="."){
                    continue;
                }

                if(p==".."){
                    --ri;
                }else{
                    retval [ri++] = p;
                }
            }

            return string.Join ("/", retval, 0, ri);
        }

    }
}
