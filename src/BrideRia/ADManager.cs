/*
 * Wraps Google Mobile Ads banner, interstitial and rewarded video ads in a Unity component.
 * LoadConfig reads ad unit IDs from a JSON object and at once requests each ad type whose key is
 * present. The banner and the interstitial are driven directly by calls and by SDK close events.
 * The rewarded video runs a status machine: SDK event handlers write videoStatus, then each Update
 * lets VideoAutoLoader start a load when idle and due, and lets UpdateVideoStatus settle finished
 * states, deliver the pending reward callback and schedule the next request. Only the idle state
 * (None) lets a new show or automatic load begin.
 */
using System;
using GoogleMobileAds.Api;
using UnityEngine;

namespace BrideRia
{
    public class ADManager : MonoBehaviour
    {
        /// <summary>
        /// Usual paths: None → Loading → LoadedSuccess or LoadedFailed → None while idle; a show
        /// goes None → PrepareOpen → Opening → Playing → Rewarded or Closed → None. Loading,
        /// PrepareOpen, Opening and Playing are left only when a later SDK event overwrites them.
        /// </summary>
        public enum VideoStatus
        {
            /// <summary>
            /// 初始状态
            /// </summary>
            None = 0,

            /// <summary>
            /// 加载中 
            /// </summary>
            Loading = 1,

            /// <summary>
            /// 加载完成
            /// </summary>
            LoadedSuccess = 2,

            /// <summary>
            /// 加载失败
            /// </summary>
            LoadedFailed = 3,

            /// <summary>
            /// 即将播放， 下一帧开始播放
            /// </summary>
            PrepareOpen = 4,

            /// <summary>
            /// 开始播放
            /// </summary>
            Opening = 5,

            /// <summary>
            /// 可以播放
            /// </summary>
            Playing = 6,

            /// <summary>
            /// 播放完继续
            /// </summary>
            Closed = 7,

            /// <summary>
            /// 获取奖励
            /// </summary>
            Rewarded = 8,
        }

        #region 各种回调
        
        /// <summary>
        /// Written by ShowVideo, LoadVideo and the SDK handlers, and read every frame; any value
        /// but None blocks both ShowVideo and automatic loading.
        /// </summary>
        private VideoStatus videoStatus = VideoStatus.None;
        /// <summary>
        /// Holds the callback of the show in progress and is set only when ShowVideo actually shows
        /// an ad. UpdateVideoStatus invokes it once, with true for Rewarded or false for Closed,
        /// then clears it.
        /// </summary>
        public Action<bool> actionRewardVideo = null;
        #endregion

        #region 广告位ID (改成下面对接的)
        
        public string bannerUnitId; 
        public string videoUnitId; 
        /// <summary>
        /// Filled by LoadConfig; while the interstitial ID is empty, RequestAndLoadInterstitial
        /// does nothing.
        /// </summary>
        public string interstitialUnitId;
        #endregion
        private BannerView bannerView;
        private InterstitialAd interstitialAd;
        /// <summary>
        /// Set to the SDK's shared rewarded instance by RequestRewardBasedVideo. Until then it is
        /// null, which turns both video update steps into no-ops and makes ShowVideo answer false
        /// at once.
        /// </summary>
        private RewardBasedVideoAd rewardBasedVideo;
        
        #region 各种状态控制 ，请参考服务端文档
        
        /// <summary>
        /// Kept even before a banner exists, so RequestBanner can apply it to the banner it
        /// creates.
        /// </summary>
        public bool showBanner = true;
        
        /// <summary>
        /// Seconds between automatic rewarded loads while idle and nothing is loaded.
        /// </summary>
        private double intervalAutoRequest = 30f;
        /// <summary>
        /// Delay after a failed load before the auto loader may try again.
        /// </summary>
        private double intervalFailedLoaded = 10f;
        /// <summary>
        /// Delay after a finished show, so the next video is requested almost at once.
        /// </summary>
        private double intervalVideoClosed = 0.1;

        /// <summary>
        /// Time.time value that VideoAutoLoader must pass before requesting; starting at 0 lets the
        /// first idle frame request immediately.
        /// </summary>
        private double nextRequestTime = 0f;
        #endregion
        
        //------------------------ Interface
        
        #region 配置开关
        
        public void LoadConfig(JSONObject json)
        {
            // Each key is optional and handled on its own; a present key starts its request right
            // away.
            if (json["admobBannerID"] != null)
            {
                // Backslashes are stripped from the ID, so an escaped slash written as \/ in the
                // JSON string becomes /.
                this.bannerUnitId = json["admobBannerID"].str.Replace("\\", string.Empty);
                this.RequestBanner();
            }

            if (json["admobInterstitialID"] != null)
            {
                this.interstitialUnitId = json["admobInterstitialID"].str.Replace("\\", string.Empty);
                this.RequestAndLoadInterstitial();
            }

            if (json["admobRewardID"] != null)
            {
                this.videoUnitId = json["admobRewardID"].str.Replace("\\", string.Empty);
                this.RequestRewardBasedVideo();
            }
        }
        #endregion

        #region 产品中使用的始终 (MonoBehavior Lifecycle)
        
        public override void OnStart()
        {
            base.OnStart();
        }

        /// <summary>
        /// The rewarded ad is the SDK's shared instance and can outlive this component, so handlers
        /// are detached here; the banner and the interstitial are this component's own and are
        /// destroyed with it.
        /// </summary>
        private void OnDestroy()
        {
            if (this.bannerView != null)
            {
                this.bannerView.Destroy();
            }

            if (this.interstitialAd != null)
            {
                this.interstitialAd.OnAdClosed -= this.HandleInterstitialClosed;
                this.interstitialAd.Destroy();
            }

            if (rewardBasedVideo != null)
            {
                rewardBasedVideo.OnAdLoaded -= this.HandleRewardBasedVideoLoaded;
                rewardBasedVideo.OnAdOpening -= this.HandleRewardBasedVideoOpening;
                rewardBasedVideo.OnAdFailedToLoad -= this.HandleRewardBasedVideoFailedToLoad;
                rewardBasedVideo.OnAdStarted -= this.HandleRewardBasedVideoStarted;
                rewardBasedVideo.OnAdRewarded -= this.HandleRewardBasedVideoRewarded;
                rewardBasedVideo.OnAdClosed -= this.HandleRewardBasedVideoClosed;
            }
        }

        public void Update()
        {
            // 视频广告整个状态流程控制
            this.VideoAutoLoader();
            // Runs after the auto loader, so a reset to None made here is acted on by
            // VideoAutoLoader only in the next frame, by which time nextRequestTime has been
            // updated.
            this.UpdateVideoStatus();
        }
        #endregion

        #region Banner
        public void ShowBanner(bool show)
        {
            this.showBanner = show;
            // Without a banner only the flag is stored; RequestBanner applies it later.
            if (this.bannerView == null)
                return;

            if (showBanner)
            {
                bannerView.Show();
            }
            else
            {
                bannerView.Hide();
            }
        }

        private void RequestBanner()
        {
            // Destroys any earlier banner, so a repeated LoadConfig leaves only one banner.
            if (this.bannerView != null)
            {
                bannerView.Destroy();
            }

            // Create a smart banner at the bottom of the screen.
            this.bannerView = new BannerView(bannerUnitId, AdSize.SmartBanner, AdPosition.Bottom);

            // Create an empty ad request.
            var request = new AdRequest.Builder().Build();

            // Load the banner with the request.
            this.bannerView.LoadAd(request);

            if (this.showBanner)
            {
                this.bannerView.Show();
            }
            else
            {
                this.bannerView.Hide();
            }
        }
        #endregion

        #region InterstitialAd

        /// Interstitial
        public bool ShowInterstitial()
        {
            if (this.interstitialAd == null)
                return false;

            // Returns true only when a loaded ad was shown. An ad that is not loaded yet is
            // replaced by a new request, so calling again while it loads restarts the load.
            if (interstitialAd.IsLoaded())
            {
                interstitialAd.Show();
                return true;
            }
            else
            {
                this.RequestAndLoadInterstitial();
                return false;
            }
        }

        private void RequestAndLoadInterstitial()
        {
            if (string.IsNullOrEmpty(this.interstitialUnitId))
                return;

            if (interstitialAd != null)
            {
                // Detaches the old ad's handler before Destroy, so its close event can't start
                // another reload.
                interstitialAd.OnAdClosed -= HandleInterstitialClosed;
                interstitialAd.Destroy();
                interstitialAd = null;
            }
                
            interstitialAd = new InterstitialAd(interstitialUnitId);
            interstitialAd.OnAdClosed += this.HandleInterstitialClosed;
            interstitialAd.LoadAd((new AdRequest.Builder()).Build());
        }

        public void HandleInterstitialClosed(object sender, EventArgs args)
        {
            Debug.Log(">>>>> HandleInterstitialClosed");
            // Reloads after every close, so the next ShowInterstitial finds a fresh ad.
            this.RequestAndLoadInterstitial();
        }
        #endregion

        #region RewardVideoAd

        public bool CanShowVideo()
        {
            // Asks the SDK singleton directly rather than the rewardBasedVideo field, so it
            // answers even before RequestRewardBasedVideo has run.
            return RewardBasedVideoAd.Instance.IsLoaded();
        }
        /// Rewarded video ad
        public void ShowVideo(Action<bool> done)
        {
            // Before any rewarded setup, the callback gets false at once.
            if (this.rewardBasedVideo == null)
            {
                done.Invoke(false);
                return;
            }

            // While a load, a show or a result is pending, the call returns without invoking done,
            // so the caller gets no answer for this request.
            if (this.videoStatus != VideoStatus.None)
                return;
            
            if (this.rewardBasedVideo.IsLoaded())
            {
                // The result comes later: UpdateVideoStatus invokes the stored callback once the
                // SDK reports Rewarded or Closed.
                this.videoStatus = VideoStatus.PrepareOpen;
                actionRewardVideo = done;
                rewardBasedVideo.Show();
            }
            else
            {
                // When no ad is loaded, a load is started and the caller is told false
                // immediately.
                this.LoadVideo();
                done.Invoke(false);
            }
        }

        private void LoadVideo()
        {
            UnityEngine.Debug.LogFormat(">>>--- Start Load Video  status:{0}", Enum.GetName(typeof(VideoStatus), this.videoStatus));
            var request = new AdRequest.Builder().Build();
            rewardBasedVideo.LoadAd(request, this.videoUnitId);
            // Loading blocks ShowVideo and VideoAutoLoader until the loaded or failed-to-load
            // handler overwrites it.
            this.videoStatus = VideoStatus.Loading;
        }

        private void RequestRewardBasedVideo()
        {
            // Get singleton reward based video ad reference.
            this.rewardBasedVideo = RewardBasedVideoAd.Instance;

            rewardBasedVideo.OnAdLoaded += this.HandleRewardBasedVideoLoaded;
            rewardBasedVideo.OnAdFailedToLoad += this.HandleRewardBasedVideoFailedToLoad;
            rewardBasedVideo.OnAdOpening += this.HandleRewardBasedVideoOpening;
            rewardBasedVideo.OnAdStarted += this.HandleRewardBasedVideoStarted;
            rewardBasedVideo.OnAdRewarded += this.HandleRewardBasedVideoRewarded;
            rewardBasedVideo.OnAdClosed += this.HandleRewardBasedVideoClosed;

            this.LoadVideo();
        }

        /// <summary>
        /// Each handler only writes videoStatus; all follow-up work happens in Update through
        /// UpdateVideoStatus.
        /// </summary>
        public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
        {
            UnityEngine.Debug.Log(">>>>> HandleRewardBasedVideoLoaded");
            this.videoStatus = VideoStatus.LoadedSuccess;
        }

        public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
        {
            UnityEngine.Debug.Log(">>>>> HandleRewardBasedVideoFailedToLoad");
            this.videoStatus = VideoStatus.LoadedFailed;
        }

        public void HandleRewardBasedVideoOpening(object sender, EventArgs args)
        {
            UnityEngine.Debug.Log(">>>>> HandleRewardBasedVideoOpening");
            this.videoStatus = VideoStatus.Opening;
        }

        public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
        {
            UnityEngine.Debug.Log(">>>>> HandleRewardBasedVideoStarted");
            this.videoStatus = VideoStatus.Playing;
        }

        public void HandleRewardBasedVideoRewarded(object sender, Reward args)
        {
            UnityEngine.Debug.Log(">>>>> HandleRewardBasedVideoRewarded");
            this.videoStatus = VideoStatus.Rewarded;
        }

        public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
        {
            UnityEngine.Debug.Log(">>>>> HandleRewardBasedVideoClosed");
            // 播放完继续播放模式
            if (videoStatus == VideoStatus.Rewarded)
                return;

            // Reached only when no reward was recorded; an earlier Rewarded status is left in
            // place, so the callback still receives true.
            this.videoStatus = VideoStatus.Closed;
        }
        #endregion
        
        
        #region

        private void VideoAutoLoader()
        {
            if(this.rewardBasedVideo == null)
                return;
            
            // Only the idle state may request; a load in progress or a pending show blocks it.
            if(this.videoStatus != VideoStatus.None)
                return;
            
            // Example: a failed load at t=50 sets nextRequestTime to 60 and the status back to
            // None. At the first frame after t=60 a new load starts, and the next automatic
            // request cannot happen before t=90.
            if (Time.time > nextRequestTime && !rewardBasedVideo.IsLoaded())
            {
                LoadVideo();
                this.nextRequestTime = Time.time + this.intervalAutoRequest;
            }
        }

        private void UpdateVideoStatus()
        {
            if(this.rewardBasedVideo == null)
                return;
            
            if(this.videoStatus == VideoStatus.None)
                return;

            switch (videoStatus)
            {
                // A finished load returns to idle only when no show is pending; otherwise the
                // status stays until a later SDK event.
                case VideoStatus.LoadedSuccess:
                {
                    if(this.actionRewardVideo == null)
                        this.videoStatus = VideoStatus.None;
                }
                    break;
                
                case VideoStatus.LoadedFailed:
                {
                    if(this.actionRewardVideo == null)
                        this.videoStatus = VideoStatus.None;
                    
                    // Pushes the next automatic attempt ten seconds out.
                    nextRequestTime = Time.time + intervalFailedLoaded;
                }
                    break;
                    
                case VideoStatus.Closed:
                case VideoStatus.Rewarded:
                {
                    
                    // Closed and Rewarded share this path. The callback receives true only for
                    // Rewarded and is then cleared, so it runs once.
                    if (this.actionRewardVideo != null)
                    {
                        actionRewardVideo.Invoke(videoStatus == VideoStatus.Rewarded);
                        actionRewardVideo = null;
                    }
                        
                    this.videoStatus = VideoStatus.None;
                    // The short delay lets VideoAutoLoader request the next video almost
                    // immediately if the SDK reports nothing loaded.
                    nextRequestTime = Time.time + intervalVideoClosed;
                }
                    break;
            }
        }
        #endregion
    }
}
