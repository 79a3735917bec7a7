/*
 * Captures a screenshot to a file in the documents folder and loads it back as a texture.
 * TakeScreenshot clears the previous texture and files, then asks Unity to capture, and the file
 * appears only later. GetImage rereads the file each call, and callers poll it until a real image
 * arrives. Loading also writes a ".png" copy beside the capture, and RemoveImage deletes both
 * files.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class ScreenshotHandler : MonoBehaviour
{
    [NonSerialized]
    public static ScreenshotHandler inst;
    /// <summary>
    /// Used both as the capture name and as the base name of the ".png" copy.
    /// </summary>
    private string tempImageName = "Filename";
    public Renderer testRenderer;
    public bool isTextureLoaded;
    private Texture2D loadedTexture;

    public virtual void Awake() { inst = this; }

    public virtual Texture2D GetLoadedImage()
    {
        return loadedTexture;
    }

    public virtual string GetImageLocation()
    {
        return ApplicationPath.GetDocumentsPath() + tempImageName;
    }

    public virtual void TakeScreenshot()
    {
        isTextureLoaded = false;
        UnityEngine.Object.DestroyImmediate(loadedTexture);
        // Deleting the old files first means that, until the new capture is written, GetImage
        // returns an empty texture instead of the previous photo.
        RemoveImage();
        Application.CaptureScreenshot(tempImageName);
    }

    public virtual Texture2D GetImage()
    {
        // The previous texture is destroyed on every call, so repeated polling does not pile up
        // textures.
        UnityEngine.Object.DestroyImmediate(loadedTexture);
        loadedTexture = GetLocalPicture(tempImageName);
        isTextureLoaded = true;
        if (testRenderer) testRenderer.material.mainTexture = loadedTexture;
        return loadedTexture;
    }

    public virtual void RemoveImage()
    {
        UnityEngine.Object.DestroyImmediate(loadedTexture);
        loadedTexture = null;
        isTextureLoaded = false;
        // File.Delete does not throw when the file is absent, so this works before any capture
        // exists.
        File.Delete(ApplicationPath.GetDocumentsPath() + tempImageName);
        File.Delete(ApplicationPath.GetDocumentsPath() + tempImageName + ".png");
    }

    public virtual Texture2D GetLocalPicture(string fileName)
    {
        string filePath = ApplicationPath.GetDocumentsPath() + fileName;
        Debug.Log("Getting local picture");
        if (File.Exists(filePath))
        {
            Debug.Log("Image file exists");
            FileStream fileStream = new FileStream(filePath, FileMode.Open);
            BinaryReader binaryReader = new BinaryReader(fileStream);
            byte[] bytes = binaryReader.ReadBytes((int)fileStream.Length);
            binaryReader.Close();
            fileStream.Close();

            if (bytes != null)
            {
                Debug.Log("Imported image size is - " + bytes.Length + " bytes");
                Texture2D texture = new Texture2D(0, 0, TextureFormat.RGB24, true);
                // LoadImage resizes the 0 by 0 texture to the image's own dimensions.
                texture.LoadImage(bytes);
                string destinationPath = ApplicationPath.GetDocumentsPath() + fileName + ".png";
                // File.Copy throws if the destination exists, so the old copy is deleted first.
                if (File.Exists(destinationPath)) File.Delete(destinationPath);
                File.Copy(filePath, destinationPath);
                return texture;
            }
            Debug.Log("No bytes from the file");
        }
        else
            Debug.Log("Didn't find file " + filePath);

        // The 0 by 0 result lets callers treat a missing file as "not ready yet" by checking its
        // size.
        return new Texture2D(0, 0);
    }

    // Constructors
    public ScreenshotHandler() { }
}
