/*
 * Plays the full-screen lot reveal on this camera's object and reports the end through callback.
 * StartGacha sets up the tree stage. The player's tap goes to OnTap, and StartEffect then plays
 * the falling animation. Depending on Drop, it continues into DropAnimation, which reveals the
 * character and a rarity effect, or it ends at once. StartNewCharacter goes straight to
 * DropAnimation. The stages are synchronised through the shared animFinish flag: a coroutine
 * clears it and polls each frame until AnimationFinished or HenshinFinished sets it again. Init
 * must run before any stage, because it resolves every child object the later methods use.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Lot
{
    public class GachaEffect : MonoBehaviour {

        /// <summary>
        /// When true, the effect is entered and left through FadeOut/FadeIn on the black Overlay
        /// image. When false, the canvas switches in the same frame and GachaFinished invokes
        /// callback directly.
        /// </summary>
        private bool Fade;

        /// <summary>
        /// Decides what StartEffect does after the falling animation: run DropAnimation, or call
        /// GachaFinished straight away. StartNewCharacter leaves this value unchanged.
        /// </summary>
        private bool Drop;

        private Camera gachaCamera;

        /// <summary>
        /// Set by Skip and polled by StartEffect each frame.
        /// </summary>
        private bool animSkip;

        private Animator anim;

        private UnityStandardAssets.ImageEffects.ScreenOverlay overLay;

        private Transform rootCanvas;

        private GameObject GachaTree;

        private GameObject TapTree;

        private GameObject Msg;

        private GameObject MsgTap;

        private GameObject BtnSkip;

        private GameObject Happer;

        private GameObject BtnGachaEnd;

        private GameObject MsgGet;

        private GameObject StarLayout1;

        private GameObject StarLayout2;

        private Image Ralrilio;

        private GameObject RalrilioAura;

        private Image Overlay;

        [System.Serializable]
        public class CallBack : UnityEngine.Events.UnityEvent { };
        /// <summary>
        /// Invoked once the effect has ended; with Fade, only after the closing fade has finished.
        /// </summary>
        public CallBack callback = new CallBack();

        /// <summary>
        /// Starts true, so nothing is waiting before the first stage begins.
        /// </summary>
        private bool animFinish = true;

        private DataChange_Response HenshinData { get; set; }

        private Sprite Character { get; set; }

        /// <summary>
        /// Freezes the camera Animator and the tree Animator at speed 0, zeroes the overlay
        /// intensity and hides the canvas, so nothing plays until a Start method runs Init.
        /// </summary>
        void Awake () {
            gachaCamera = gameObject.GetComponent<Camera>();
            anim = gameObject.GetComponent<Animator>();
            anim.speed = 0;
            anim.enabled = false;

            overLay = gameObject.GetComponent<UnityStandardAssets.ImageEffects.ScreenOverlay>();
            overLay.intensity = 0;

            rootCanvas = transform.FindChild("Canvas");
            GachaTree = rootCanvas.FindChild("Tree").gameObject;
            GachaTree.GetComponent<Animator>().speed = 0;
            rootCanvas.gameObject.SetActive(false);

            Overlay = transform.FindChild("OverlayCanvas").FindChild("Overlay").GetComponent<Image>();
        }

        /// <summary>
        /// With id 0, the HenshinData and Character from an earlier call are kept. The character
        /// sprite is fetched here at 512x512 so that DropAnimation can show it later.
        /// </summary>
        public void StartGacha (int id = 0, bool isGem = false, bool drop = false, bool fade = false) {
            Fade = fade;
            Drop = drop;
            if (id > 0) {
                HenshinData = HenshinMaster.GetChangeData(id);
                Character = DLImage.GetSprite(HenshinData.illust_path, 512, 512);
            }
            StartCoroutine(Gacha(isGem));
        }

        /// <summary>
        /// Same as StartGacha with an id, but it forces both the fade and the drop path.
        /// </summary>
        public void StartGachaDebug (int id, bool isGem) {
            Fade = true;
            Drop = true;
            HenshinData = HenshinMaster.GetChangeData(id);
            Character = DLImage.GetSprite(HenshinData.illust_path, 512, 512);
            StartCoroutine(Gacha(isGem));
        }

        /// <summary>
        /// With fading, the canvas is activated and reset inside FadeOut's callback, while the
        /// screen is fully black, and the coroutine then fades back in. Without fading, the overlay
        /// is hidden and setup happens in the same frame.
        /// </summary>
        private IEnumerator Gacha (bool isGem) {
            if (Fade) {
                yield return StartCoroutine(FadeOut(() => {
                    rootCanvas.gameObject.SetActive(true);
                    Init(isGem);
                }));
                yield return StartCoroutine(FadeIn(null));
            } else {
                Overlay.enabled = false;
                rootCanvas.gameObject.SetActive(true);
                Init(isGem);
            }
        }

        /// <summary>
        /// Skips the tree tap and the falling stage: NewCaracter starts DropAnimation right after
        /// Init.
        /// </summary>
        public void StartNewCharacter (int id = 0, bool isGem = false, bool fade = false) {
            Fade = fade;
            if (id > 0) {
                HenshinData = HenshinMaster.GetChangeData(id);
                Character = DLImage.GetSprite(HenshinData.illust_path, 512, 512);
            }
            StartCoroutine(NewCaracter(isGem));
        }

        private IEnumerator NewCaracter (bool isGem) {
            if (Fade) {
                yield return StartCoroutine(FadeOut(() => {
                    rootCanvas.gameObject.SetActive(true);
                    Init(isGem);
                    // DropAnimation is started rather than yielded, so the reveal begins while
                    // FadeIn is still lifting the overlay.
                    StartCoroutine(DropAnimation());
                }));
                yield return StartCoroutine(FadeIn(null));
            } else {
                Overlay.enabled = false;
                rootCanvas.gameObject.SetActive(true);
                Init(isGem);
                StartCoroutine(DropAnimation());
            }
        }

        /// <summary>
        /// Plays the "Happer" state from time 0 and checks every frame. A skip stops the Animator
        /// where it is by setting its speed to 0; it does not jump to the end.
        /// </summary>
        private IEnumerator StartEffect (){
            animFinish = false;
            animSkip = false;
            anim.speed = 1;
            anim.Play("Happer", 0, 0);
            SoundManager.PlaySE(SE.UI_HAPPER_FALL);
            while(!animFinish){
                if (animSkip) {
                    anim.speed = 0;
                    animFinish = true;
                    break;
                }
                yield return null;
            }
            if (Drop) {
                yield return StartCoroutine(DropAnimation());
            } else {
                GachaFinished();
            }
        }

        //ガチャの排出処理
        private IEnumerator DropAnimation(){
            // The skip button is hidden for this stage. Ralrilio gets the character sprite at
            // native size and starts transparent; the first brightness update then makes it
            // opaque.
            BtnSkip.SetActive(false);
            anim.enabled = false;
            Ralrilio.sprite = Character;
            Ralrilio.color = Color.clear;
            Ralrilio.SetNativeSize();
            anim.enabled = true;
            animFinish = false;
            anim.speed = 1;
            anim.Play("Get", 0, 0);
            // Brightness goes from 0.1 (near black) up to 1 (the sprite's own colours) over 1 s,
            // while alpha stays at 1.
            iTween.ValueTo(Ralrilio.gameObject, iTween.Hash(
                "from", 0.1f,
                "to", 1,
                "time", 1f,
                "onupdate", (Action<object>)((obj) => {
                    // The tweened value arrives as an object and is turned back into a float
                    // through its string form.
                    var value = float.Parse(obj.ToString());
                    Ralrilio.color = new Color(value, value, value, 1);
                })
            ));
            // Moves the character to local y -300 over 2 s. When it lands, the BackGround/Henshin
            // image under the same parent becomes the shine sprite.
            iTween.MoveTo(Ralrilio.gameObject, iTween.Hash(
                "y", -300f,
                "islocal", true,
                "time", 2f,
                "oncomplete", (Action<object>)((obj) => {
                    var shine = Resources.Load<Sprite>("Lot/lot_gacha_shine_2");
                    var aura = Ralrilio.transform.parent.FindChild("BackGround").transform.FindChild("Henshin").GetComponent<Image>();
                    aura.sprite = shine;
                    aura.color = Color.white;
                    aura.SetNativeSize();
                    // Spins the shine 480 degrees on z over 6 s at a constant rate.
                    iTween.RotateTo(aura.gameObject, iTween.Hash(
                        "z", 480f,
                        "time", 6f,
                        "islocal", true,
                        "easetype", iTween.EaseType.linear
                    ));
                    // Three alpha tweens on the aura are staggered by delay: 1→0 over 0–1 s, 0→1
                    // over 1–2 s, then 1→0 over 2.2–3.2 s. The shine therefore blinks out, back in
                    // and out again while it rotates; only alpha changes.
                    iTween.ValueTo(aura.gameObject, iTween.Hash(
                        "from", 1f,
                        "to", 0,
                        "time", 1f,
                        "onupdate", (Action<object>)((obj2) => {
                            aura.color = new Color(aura.color.r, aura.color.g, aura.color.b, float.Parse(obj2.ToString()));
                        })
                    ));
                    iTween.ValueTo(aura.gameObject, iTween.Hash(
                        "from", 0f,
                        "to", 1f,
                        "time", 1f,
                        "delay", 1f,
                        "onupdate", (Action<object>)((obj2) => {
                            aura.color = new Color(aura.color.r, aura.color.g, aura.color.b, float.Parse(obj2.ToString()));
                        })
                    ));
                    iTween.ValueTo(aura.gameObject, iTween.Hash(
                        "from", 1f,
                        "to", 0,
                        "time", 1f,
                        "delay", 2.2f,
                        "onupdate", (Action<object>)((obj2) => {
                            aura.color = new Color(aura.color.r, aura.color.g, aura.color.b, float.Parse(obj2.ToString()));
                        })
                    ));
                })
            ));
            SoundManager.PlaySE(SE.UI_CHANGE_GET);
            // Waits until the "Get" state reports completion through AnimationFinished or
            // HenshinFinished.
            while(!animFinish){
                yield return null;
            }
            anim.speed = 0;
            anim.speed = 1;
            animFinish = false;
            MsgGet.SetActive(true);
            StarLayout1.SetActive(true);
            StarLayout2.SetActive(true);
            // Rarity picks the effect state: 1 is EffectNormal, 2 EffectNormal2, 3 EffectRare, 4
            // EffectSuperRare and 5 EffectHyperRare. Anything above 5, for example 7, plays
            // EffectMasterRare. Values below 1 match no branch.
            var starCount = HenshinData.rarity;
            if (starCount == 1) {
                anim.Play("EffectNormal", 0, 0);
            } else if (starCount == 2) {
                anim.Play("EffectNormal2", 0, 0);
            } else if (starCount == 3) {
                anim.Play("EffectRare", 0, 0);
            } else if (starCount == 4) {
                anim.Play("EffectSuperRare", 0, 0);
            } else if (starCount == 5) {
                anim.Play("EffectHyperRare", 0, 0);
            } else if (starCount > 5) {
                anim.Play("EffectMasterRare", 0, 0);
            }
            while(!animFinish){
                yield return null;
            }
            // The end button appears only after the rarity effect reports completion; this method
            // never calls GachaFinished itself.
            BtnGachaEnd.SetActive(true);
        }

        /// <summary>
        /// Stops the tree's swing and disables its button and tap messages, so the tree cannot be
        /// tapped again. It then shows the skip button and the falling object and starts
        /// StartEffect. The fields used here are resolved by Init.
        /// </summary>
        public void OnTap () {
            SoundManager.PlaySE(SE.UI_TREE_SWING);
            TapTree.GetComponent<Button>().enabled = false;
            MsgTap.GetComponent<Image>().enabled = false;
            Msg.GetComponent<Image>().enabled = false;
            GachaTree.GetComponent<Animator>().speed = 0;
            BtnSkip.SetActive(true);
            Happer.SetActive(true);
            anim.enabled = true;
            StartCoroutine(StartEffect());
        }

        /// <summary>
        /// Only sets the flag; StartEffect reacts on its next frame.
        /// </summary>
        public void Skip () {
            BtnSkip.SetActive(false);
            animSkip = true;
        }

        public void GachaFinished () {
            if (Fade) {
                StartCoroutine(GachaFinish());
            } else {
                callback.Invoke();
            }
        }

        /// <summary>
        /// The canvas is hidden while the screen is black, and callback fires only after the fade
        /// back in completes.
        /// </summary>
        private IEnumerator GachaFinish () {
            yield return StartCoroutine(FadeOut(() => {
                rootCanvas.gameObject.SetActive(false);
            }));
            yield return StartCoroutine(FadeIn(null));
            callback.Invoke();
        }

        /// <summary>
        /// Releases whichever wait loop is running; every stage shares this one flag.
        /// </summary>
        public void AnimationFinished () {
            animFinish = true;
        }

        /// <summary>
        /// Only plays the transform sound effect.
        /// </summary>
        public void Henshin () {
            SoundManager.PlaySE(SE.UI_TRANSFORM);
        }

        public void HenshinFinished () {
            animFinish = true;
        }

        /// <summary>
        /// Lowers alpha from 1 by 0.1 after each 0.02 s wait, which takes about ten steps. The
        /// action runs after the loop, and the overlay is then disabled.
        /// </summary>
        private IEnumerator FadeIn (Action action = null) {
            Overlay.enabled = true;
            var alpha = 1f;
            while (alpha > 0) {
                alpha -= 0.1f;
                Overlay.color = new Color(0, 0, 0, alpha);
                yield return new WaitForSeconds(0.02f);
            }
            if (action != null) {
                action.Invoke();
            }
            Overlay.enabled = false;
        }

        /// <summary>
        /// Raises alpha from 0 to 1 in 0.1 steps. The action runs once the overlay is at full
        /// black, which is where callers change what the canvas shows.
        /// </summary>
        private IEnumerator FadeOut (Action action = null) {
            Overlay.enabled = true;
            var alpha = 0f;
            while (alpha < 1) {
                alpha += 0.1f;
                Overlay.color = new Color(0, 0, 0, alpha);
                yield return new WaitForSeconds(0.02f);
            }
            if (action != null) {
                action.Invoke();
            }
            Overlay.enabled = false;
        }

        /// <summary>
        /// On every call, finds the child objects by path under Canvas and resets them to hidden.
        /// It also restarts the tree Animator, which Awake and OnTap leave frozen.
        /// </summary>
        private void Init (bool isGem) {
            GachaTree.GetComponent<Animator>().speed = 1;
            Ralrilio = rootCanvas.FindChild("HenshinRalrilio").GetComponent<Image>();
            RalrilioAura = rootCanvas.FindChild("Ralrilio").FindChild("Aura").gameObject;
            RalrilioAura.SetActive(false);
            TapTree = GachaTree.transform.FindChild("TapTree").gameObject;
            Msg = rootCanvas.FindChild("Tree").FindChild("Msg").gameObject;
            MsgTap = rootCanvas.FindChild("Tree").FindChild("MsgTap").gameObject;
            Happer = rootCanvas.FindChild("Happer").gameObject;
            // LotHapper reapplies IsGold every frame, so setting it while Happer is inactive still
            // takes effect once it is shown.
            Happer.GetComponent<LotHapper>().IsGold = isGem;
            Happer.SetActive(false);
            BtnSkip = rootCanvas.FindChild("BtnSkip").gameObject;
            BtnSkip.SetActive(false);
            BtnGachaEnd = rootCanvas.FindChild("BtnGachaEnd").gameObject;
            BtnGachaEnd.SetActive(false);
            MsgGet = rootCanvas.FindChild("MsgRare").gameObject;
            MsgGet.SetActive(false);
            StarLayout1 = rootCanvas.FindChild("StarLayout").gameObject;
            StarLayout1.SetActive(false);
            StarLayout2 = rootCanvas.FindChild("StarLayout2").gameObject;
            StarLayout2.SetActive(false);
        }
    }
}
