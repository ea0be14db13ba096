/*
 * Keeps a list of observers in attach order; Notify updates only the observer at the given
 * position, not all of them.
 */
using System.Collections.Generic;

public abstract class Subject {
    IList<Observer> observers = new List<Observer>();
    public void Attach(Observer achievementObserver) {
        observers.Add(achievementObserver);
    }
    public void Detach(Observer achievementObserver) {
        observers.Remove(achievementObserver);
    }
    public void DetachAll() {
        observers.Clear();
    }
    public void Notify(int index) {
        observers[index].Update();
    }
}
