/*
 * Shows rotating advertising banners from a server reply in a strip across the top of the screen,
 * and now and then a larger "featured" banner in a separate panel. Start asks the manager for
 * banners, and the reply arrives through the onChangedState event handled by MessageSharingTrack.
 * That handler rebuilds the banner list and starts one download coroutine per image. OnGUI then
 * uses two realtime timers, shared with CloseFeaturedBanner, to decide whether to open the
 * featured panel or to advance the top-strip rotation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GalbeLorBanner : MonoBehaviour
{

    public BannerManager manager;
    private ArrayList _bannersFromServer;
    private int idxBanner = 0;
    private float nextTimeShowBanner = 0;
    public bool show;
    public GUISkin guiSkin;
    private GUIStyle transparent = new GUIStyle();

    private static int BANNER_WIDTH = 500;
    private static int BANNER_HEIGHT = 60;
    /// <summary>
    /// Both intervals are in seconds of Time.realtimeSinceStartup, so they keep running while
    /// Time.timeScale is zero.
    /// </summary>
    private static float TIME_TO_SHOW_BANNER = 15.0f;
	private static float TIME_TO_SHOW_FEATURED_BANNER = 15.0f;
    /// <summary>
    /// Starting at 15 means no featured banner opens until 15 real seconds after launch.
    /// </summary>
    public float nextTimeShowFeaturedBanner = TIME_TO_SHOW_FEATURED_BANNER;
    public UIPanel featuredBannerPanel;
    public MeshRenderer featuredBannerMeshRenderer;
    public UIButton featuredBannerButton;
    public int numberFeaturedBanners = 0;
    /// <summary>
    /// -1 until a featured banner is actually shown; ShowFeaturedBanner uses it to avoid showing
    /// the same featured banner twice in a row.
    /// </summary>
    private int lastIdxFeatureBanner = -1;

    private void OnEnable()
    {
        BannerManager.onChangedState += MessageSharingTrack;
    }

    private void OnDisable()
    {
        BannerManager.onChangedState -= MessageSharingTrack;
    }

    private void Start()
    {
        // The image flag is sent as "1", and the EX flag as "1" or "0".
        int mobImage = 1;
        nextTimeShowBanner = TIME_TO_SHOW_BANNER;

		int isEXOrOL = MenuStore.isEX ? 1 : 0;
        manager.RequestBanner(MainScript.APP_NAME, MainScript.PLATFORM, MainScript.STORE, mobImage.ToString(), isEXOrOL.ToString());
    }

    private void Update()
    {

    }

    private void OnGUI()
    {
		// Nothing is drawn while hidden or until the banner request has finished.
		if (!show || !manager.IsDone ()) {
			return;
		}
		// A forced request is consumed even if ShowFeaturedBanner finds nothing it can show.
		if (MainScript.ForceShowFeaturedBanner) {
			ShowFeaturedBanner();
			MainScript.ForceShowFeaturedBanner = false;
			return;
		}
        if (_bannersFromServer != null && _bannersFromServer.Count > 0)
        {


            // The short-circuit means the featured timer is only checked, and reset, while the
            // list has featured banners. A reset also happens while the panel is already open,
            // which pushes the next chance back 15 seconds.
            if (numberFeaturedBanners > 0 && this.CanShowFeaturedBanner())
            {
                if (!featuredBannerPanel.gameObject.active)
                {
                    ShowFeaturedBanner();
                }
            }
            else
            {
                if (!featuredBannerPanel.gameObject.active)
                {
                    int oldIdxBanner = this.idxBanner;

                    // The index moves at most once per 15 seconds and wraps to the start, e.g.
                    // with 3 banners index 2 becomes 0.
                    if(this.ShowNextBanner())
                    {
                        if (idxBanner + 1 >= _bannersFromServer.Count)
                        {
                            idxBanner = 0;
                        }
                        else
                        {
                            idxBanner++;
                        }
                    }

                    BannerInfo bannerInfo = (BannerInfo)_bannersFromServer[idxBanner];

                    // An image still downloading, or one that failed, sends the index back. The
                    // timer has already restarted, so the next try comes 15 seconds later.
                    if (bannerInfo.image == null)
                    {
                        idxBanner = oldIdxBanner;
                        bannerInfo = (BannerInfo)_bannersFromServer[idxBanner];
                    }
                    GUI.skin = guiSkin;
                    // Featured banners are never drawn in the strip, so nothing is drawn while the
                    // index rests on one.
                    if (bannerInfo.image != null && bannerInfo.featured != "1")
                    {
                        // Sizes are scaled from a 480-pixel-wide layout, so the button is always
                        // half the screen wide, e.g. 480x60 on a 960-pixel screen.
                        float factor = Screen.width / 480.0f;
                        if (GUI.Button(new Rect(0, 0, 240 * factor, 30 * factor), bannerInfo.image, transparent))
                        {
                            
                            SendStatistics.send("Click_Banner " + bannerInfo.description);
                            Application.OpenURL(bannerInfo.link);
                        }
                    }
                }
            }

        }
    }

    public void MessageSharingTrack(ServerManager.SMStates state, MessageJSON message)
    {
        // Failed, timed-out or other replies change nothing. A reply with no banners also keeps
        // the previous list.
        if (state == ServerManager.SMStates.TRANSACTION_FINISHED_OK && message is BannerMessageJSON)
        {
            BannerMessageJSON bannerMessage = (BannerMessageJSON)message;

            if (bannerMessage != null && bannerMessage.listBanners.Count > 0)
            {
                // The list and its featured count are rebuilt on each reply.
                _bannersFromServer = new ArrayList();
                numberFeaturedBanners = 0;
                for (int i = 0; i < bannerMessage.listBanners.Count; i++)
                {
                    BannerInfo bannerInfo = (BannerInfo)bannerMessage.listBanners[i];

                    if (bannerInfo.featured == "1")
                    {
                        numberFeaturedBanners++;
                    }

                    _bannersFromServer.Add(bannerInfo);
                    

                    // The loop index matches the banner's position in the new list, which
                    // LoadingBanner relies on.
                    StartCoroutine(LoadingBanner(bannerInfo.url, i));
                }

            }
        }
    }

    IEnumerator LoadingBanner(string url, int index)
    {
        // The list of the reply that started this download, even if a newer reply replaces it.
        ArrayList banners = _bannersFromServer;
        WWW request = new WWW(url);
        yield return request;

        // On error the image stays null, and OnGUI and ShowFeaturedBanner then skip that banner.
        if (request.error == null && request.isDone)
        {
            BannerInfo info = (BannerInfo)banners[index];
            info.image = request.texture;
        }

    }

    private bool ShowNextBanner()
    {
        if (Time.realtimeSinceStartup > nextTimeShowBanner)
        {
            nextTimeShowBanner = Time.realtimeSinceStartup + TIME_TO_SHOW_BANNER;
            return true;
        }
        return false;
    }

    private bool CanShowFeaturedBanner()
    {
        if(Time.realtimeSinceStartup > nextTimeShowFeaturedBanner)
        {
            nextTimeShowFeaturedBanner = Time.realtimeSinceStartup + TIME_TO_SHOW_FEATURED_BANNER;
            return true;
        }

        return false;
    }

    public void SetShow(bool show)
    {
        this.show = show;
    }

    public void ShowFeaturedBanner()
    {
        // The search takes the first featured banner. When more than one exists, it passes over
        // the one shown last, e.g. featured banners at 1 and 4 alternate 1, 4, 1. If nothing
        // matches, the index ends at Count and nothing opens.
        if (_bannersFromServer == null || _bannersFromServer.Count == 0)
        {
            return;
        }

        int indexFeatured = 0;
        for (; indexFeatured < _bannersFromServer.Count; indexFeatured++)
        {
            BannerInfo banner = (BannerInfo)_bannersFromServer[indexFeatured];

            if (banner.featured == "1")
            {
                if (numberFeaturedBanners > 1)
                {
                    if (lastIdxFeatureBanner != indexFeatured)
                    {
                        break;
                    }
                }
                else
                {
                    break;
                }
            }

        }

        if (indexFeatured < _bannersFromServer.Count)
        {
            if (featuredBannerPanel != null && !featuredBannerPanel.gameObject.active)
            {
                if (featuredBannerMeshRenderer != null)
                {
                    BannerInfo bannerInfo = (BannerInfo)_bannersFromServer[indexFeatured];

                    // lastIdxFeatureBanner is only updated when the panel really opens with a
                    // loaded image.
                    if (bannerInfo != null && bannerInfo.image != null)
                    {
                        featuredBannerMeshRenderer.material.mainTexture = bannerInfo.image;
                        featuredBannerPanel.gameObject.SetActiveRecursively(true);
                        lastIdxFeatureBanner = indexFeatured;

                    }
                }
            }
        }
    }

    public void CloseFeaturedBanner()
    {
        // Closing restarts the featured interval, so the next featured banner waits at least 15
        // more seconds.
        nextTimeShowFeaturedBanner = Time.realtimeSinceStartup + TIME_TO_SHOW_FEATURED_BANNER;
        featuredBannerPanel.gameObject.SetActiveRecursively(false);
    }

    public void OpenFeaturedBanner()
    {
        // Opens the link of the featured banner shown last, then closes the panel.
        BannerInfo bannerInfo = (BannerInfo)_bannersFromServer[lastIdxFeatureBanner];
        if (bannerInfo != null)
            Application.OpenURL(bannerInfo.link);

        this.CloseFeaturedBanner();
    }

    

}
