// Stand-in for Unity's UnityEngine.Material and Shader: a material keeps its shader and its named colours,
// floats and textures; copying a material copies them. Nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object { }

    public sealed class Material : Object
    {
        private readonly Shader shader;
        private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        private readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            colors = new Dictionary<string, Color>(source.colors);
            floats = new Dictionary<string, float>(source.floats);
            textures = new Dictionary<string, Texture>(source.textures);
        }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        public void SetColor(string propertyName, Color value) { colors[propertyName] = value; }

        /* An unset colour reads as white, the default of Unity's standard colour properties. */
        private Color GetColor(string propertyName)
        {
            Color value;
            return colors.TryGetValue(propertyName, out value) ? value : Color.white;
        }

        public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }

        public void SetTexture(string propertyName, Texture value) { textures[propertyName] = value; }

        private Texture GetTexture(string propertyName)
        {
            Texture value;
            return textures.TryGetValue(propertyName, out value) ? value : null;
        }

        /* Activates the pass for immediate drawing: there is no GPU, the pass always exists. */
        public bool SetPass(int pass) { return pass >= 0; }
    }
}
