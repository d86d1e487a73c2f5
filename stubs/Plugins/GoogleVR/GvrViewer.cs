// Stand-in for Google VR: the viewer of a headset whose motion sensor reading a host or test sets; the back button is the Escape key.
using System;
using UnityEngine;

public class GvrViewer : MonoBehaviour
{
    private static GvrViewer instance = null;
    private static Camera currentMainCamera;
    private static StereoController currentController;

    public static GvrViewer Instance
    {
        get
        {
            if (instance == null)
                Debug.LogError("No GvrViewer instance found.  Ensure one exists in the scene, or call GvrViewer.Create() at startup to generate one.");
            return instance;
        }
    }

    public static StereoController Controller
    {
        get
        {
            Camera camera = Camera.main;
            if (camera != currentMainCamera || currentController == null)
            {
                currentMainCamera = camera;
                currentController = camera.GetComponent<StereoController>();
            }
            return currentController;
        }
    }

    public event Action OnBackButton;

    public Pose3D HeadPose { get; private set; }

    private float stereoScreenScale = 1;

    public float StereoScreenScale
    {
        get { return stereoScreenScale; }
        set { stereoScreenScale = Mathf.Clamp(value, 0.1f, 10.0f); }
    }

    void Awake()
    {
        if (instance == null)
            instance = this;
        HeadPose = new Pose3D();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && OnBackButton != null)
            OnBackButton();
    }

    void OnDestroy()
    {
        if (instance == this)
            instance = null;
    }

    public void Recenter()
    {
        HeadPose = new Pose3D();
    }

    /// The motion sensor's reading: a host or test turns the head through it.
    public void SetHeadOrientation(Quaternion orientation)
    {
        HeadPose = new Pose3D(Vector3.zero, orientation);
    }
}
