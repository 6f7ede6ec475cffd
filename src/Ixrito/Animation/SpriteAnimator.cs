/*
 * Plays SpriteAnimation frames on the attached SpriteRenderer, choosing clips by their position in
 * Animations. It waits in LIMBO until SpriteAnimationManager.IsReady, copies the matching loaded
 * clips, and then Play and Stop set flags that the next Update acts on. While playing, each
 * frame's Duration is added to Time.timeSinceLevelLoad to time the switch to the next frame, and a
 * non-looping clip reports OnDone when it ends and can then return to the clip played before it.
 */
using UnityEngine;

namespace Ixrito.Animation {
	public class SpriteAnimator : MonoBehaviour {
		public bool AutoPlay;
		public int AutoPlayAnimation;
		public bool AutoLoop;
		public ANIMATION_ID[] Animations;
		public System.Action<ANIMATION_ID,int> OnDone;

		SpriteAnimation[] _animations;
		int _newAnimation;
		int _currentAnimation;
		/// <summary>
		/// Clip restored when Play asked to return to the previous animation.
		/// </summary>
		int _previousAnimation;
		int _currentFrame; 
		float _timeForNextFrame;
		bool _play;
		bool _stop;
		bool _returnToPreviousAnimation;
		SpriteRenderer _renderer;

		enum STATE {LIMBO,IDLE,PLAYING};
		public enum ANIMATION_STATE { INERT, ALIVE, ATTACK, DIE }
		STATE _state;

		int _eventFrame = -1;
	
		void Update () {
			switch (_state) {
			case STATE.LIMBO:
				if (SpriteAnimationManager.IsReady()) {
					Load();
					_renderer = GetComponent<SpriteRenderer>();
					// Without a SpriteRenderer the object stays in LIMBO and repeats the load on
					// every frame.
					if (_renderer != null) {
						if (AutoPlay) {
							_play = true;
							_newAnimation = AutoPlayAnimation;
						}
						_state = STATE.IDLE;
					}
				}
				break;
			case STATE.IDLE:
				if (_play) {
					_play = false;
					if (SetCurrentAnimation()) {
						_state = STATE.PLAYING;
					}
				}
				break;
			case STATE.PLAYING:
				if (_play) {
					_play = false;
					SetCurrentAnimation();
				} else if (_stop) {
					_stop = false;
					_currentFrame = 0;
					SetFrame();
					_state = STATE.IDLE;
				}else if (Time.timeSinceLevelLoad >= _timeForNextFrame) {
					// Example: with 4 frames, frames 0 to 3 advance; after frame 3 the clip
					// restarts at 0 if it or AutoLoop loops, otherwise it ends.
					if (_currentFrame < _animations[_currentAnimation].Frames.Length-1) {
						_currentFrame++;
					} else if (!_animations[_currentAnimation].Loop && !AutoLoop) {
						if (OnDone != null) {
							OnDone(Animations[_currentAnimation],_currentAnimation);
						}
						if (_returnToPreviousAnimation) {
							_returnToPreviousAnimation = false;
							_newAnimation = _previousAnimation;
							_play = true;
						}
						_state = STATE.IDLE;
					} else {
						_currentFrame = 0;
					}
					// Also runs when a clip ends, so the last frame stays shown with a fresh
					// timer.
					SetFrame();
				}
				break;
			}	
		}

		bool SetCurrentAnimation() {
			bool animationOK = false;
			// A null slot (ID not loaded) keeps the current clip and returns false, so IDLE does
			// not switch to PLAYING.
			if (_animations[_newAnimation] != null) {
				_previousAnimation = _currentAnimation;
				_currentAnimation = _newAnimation;
				_currentFrame = 0;
				_eventFrame = _animations[_currentAnimation].EventFrame;
				SetFrame ();
				animationOK = true;
			}
			return animationOK;
		}

		void SetFrame() {
			_timeForNextFrame = Time.timeSinceLevelLoad + _animations [_currentAnimation].Duration [_currentFrame];
			_renderer.sprite = _animations [_currentAnimation].Frames [_currentFrame];
		}

		public void Play(int animation=0, bool returnToPreviousAnimation = false) {
			// Indexes past the end of Animations and entries set to NONE are ignored.
			if (animation < Animations.Length && Animations[animation]!=ANIMATION_ID.NONE) {
				_returnToPreviousAnimation = returnToPreviousAnimation;
				_newAnimation = animation;
				_play = true;
				_stop = false;
			}
		}

		public void Stop() {
			_stop = true;
		}

		void Load() {
			if (Animations != null) {
				int total = Animations.Length;
				_animations = new SpriteAnimation[total];
				for (int i = 0; i < total; i++) {
					_animations [i] = SpriteAnimationManager.GetAnimation (Animations [i]);
				}
			}
		}

		public bool IsEventFrame() {
			// True only while playing and only during the frame whose index equals the clip's
			// EventFrame; -1 turns the check off.
			return (_eventFrame!=-1 && _state==STATE.PLAYING && _currentFrame==_eventFrame);
		}

		public int GetCurrentAnimationIndex() {
			return _currentAnimation;
		}
	}
}
