/*
 * Zips and unzips files by calling static methods of an Android Java class through Unity's Java
 * bridge, disposing the class handle after each call.
 */
using UnityEngine;

public class ZipUtil {

    public static void Unzip(string zipFilePath, string location) {
        using (AndroidJavaClass zip = new AndroidJavaClass("com.tsw.zipper")) {
            zip.CallStatic("unzip", zipFilePath, location);
        }
    }

    public static void Zip(string zipFileName, params string[] files) {
        using (AndroidJavaClass zip = new AndroidJavaClass("com.tsw.zipper")) {
            zip.CallStatic("zip", zipFileName, files);
        }
    }

}
