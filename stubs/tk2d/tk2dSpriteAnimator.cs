// Stand-in for 2D Toolkit (tk2dSpriteAnimator, tk2dSpriteAnimationClip): the art is missing, so a
// clip is a blank placeholder. The clips the host names as looping play until another clip plays;
// every other clip ends after ClipLength seconds of game time and fires AnimationCompleted.
using System;
using System.Collections.Generic;
using UnityEngine;

public class tk2dSpriteAnimationClip
{
	public string name;
	public bool loop;
}

public class tk2dSpriteAnimator : MonoBehaviour
{
	/// <summary>
	/// Length of every clip that ends.
	/// </summary>
	public const float ClipLength = 0.3f;

	/// <summary>
	/// Names of the clips whose wrap mode is Loop in the prefabs' clip libraries (for the host).
	/// </summary>
	public static readonly HashSet<string> LoopingClips = new HashSet<string>();

	public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;

	tk2dSpriteAnimationClip mClip;
	bool mPlaying;
	float mTime;

	/// <summary>
	/// Starts the clip, unless that clip is already playing.
	/// </summary>
	public void Play(string name)
	{
		if (mPlaying && mClip.name == name) return;
		mClip = new tk2dSpriteAnimationClip { name = name, loop = LoopingClips.Contains(name) };
		mTime = 0f;
		mPlaying = true;
	}

	public bool IsPlaying(string name)
	{
		return mPlaying && mClip.name == name;
	}

	public void Stop()
	{
		mPlaying = false;
	}

	public void StopAndResetFrame()
	{
		mPlaying = false;
		mTime = 0f;
	}

	void Update()
	{
		if (!mPlaying || mClip.loop) return;
		mTime += Time.deltaTime;
		if (mTime < ClipLength) return;
		mPlaying = false;
		if (AnimationCompleted != null) AnimationCompleted(this, mClip);
	}
}
