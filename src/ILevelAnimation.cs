/*
 * Contract for a controllable level animation that reports its start and completion through
 * events.
 */
using System;

public interface ILevelAnimation
{
	event Action<ILevelAnimation>	OnStart ;
	event Action<ILevelAnimation>	OnDone ;

	void StartAnimation() ;
	void StopAnimation() ;
	void Done() ;
	void Skip() ;
	void SetActive(bool activate) ;
}
