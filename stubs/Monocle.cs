// Plain stand-in for the Monocle engine that Celeste runs on: entities, components, scenes,
// coroutines and textures, with only the members that YuriHelper and its host calls use.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;

namespace Monocle;

public class Component {
    public virtual void Update() {
    }
}

public class Entity {
    public Vector2 Position;
    public int Tag;
    public int Depth;
    public bool Visible = true;
    public Scene Scene { get; private set; }
    private readonly List<Component> components = new();

    public Entity(Vector2 position) {
        Position = position;
    }

    public Entity() : this(Vector2.Zero) {
    }

    public void Add(Component component) {
        components.Add(component);
    }

    public virtual void Added(Scene scene) {
        Scene = scene;
    }

    public virtual void Removed(Scene scene) {
        Scene = null;
    }

    public virtual void Update() {
        foreach (Component component in components.ToArray()) {
            component.Update();
        }
    }

    public virtual void Render() {
    }
}

public class Scene {
    public readonly List<Entity> Entities = new();

    /// <summary>
    /// Adds the entity and calls Added at once in this stub, while Monocle queues the entity and
    /// adds it when the scene next updates its lists.
    /// </summary>
    public void Add(Entity entity) {
        Entities.Add(entity);
        entity.Added(this);
    }

    public void Remove(Entity entity) {
        Entities.Remove(entity);
        entity.Removed(this);
    }

    public virtual void Update() {
        foreach (Entity entity in Entities.ToArray()) {
            entity.Update();
        }
    }
}

// Runs a routine one step a frame: a float waits that many seconds, an IEnumerator runs inside, anything else waits a frame.
public class Coroutine : Component {
    /// <summary>
    /// This stub uses a fixed frame time, where Monocle waits by the engine's delta time for each
    /// frame.
    /// </summary>
    public const float DeltaTime = 1f / 60f;
    private readonly Stack<IEnumerator> routines = new();
    private float wait;

    public Coroutine(IEnumerator routine) {
        routines.Push(routine);
    }

    public override void Update() {
        if ((wait -= DeltaTime) > 0f) {
            return;
        }
        while (routines.Count > 0) {
            IEnumerator routine = routines.Peek();
            if (!routine.MoveNext()) {
                routines.Pop();
            } else if (routine.Current is IEnumerator inner) {
                routines.Push(inner);
            } else {
                wait = routine.Current is float seconds ? seconds : 0f;
                return;
            }
        }
    }
}

public class MTexture {
    // What was drawn since the renderer last cleared it.
    public static readonly List<string> Drawn = new();
    public readonly string AtlasPath;

    public MTexture(string atlasPath) {
        AtlasPath = atlasPath;
    }

    public void Draw(Vector2 position) {
        Drawn.Add($"{AtlasPath} at {position}");
    }
}

public class Atlas {
    private readonly string root;

    public Atlas(string root) {
        this.root = root;
    }

    public MTexture this[string path] => File.Exists(Path.Combine(root, path + ".png"))
        ? new MTexture(path)
        : throw new FileNotFoundException("No texture " + path + " in " + root);
}

public class StateMachine {
    public int state;

    public int State {
        get => state;
        set => state = value;
    }
}
