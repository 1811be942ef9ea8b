using System.IO;
using System.Xml.Serialization;
using BradaNo.Tools.Input;
using UnityEngine;
using Xunit;

namespace Tests.Toolkit
{
    public class InputBindingTests
    {
        [Fact]
        public void BindingsSurviveAnXmlRoundTrip()
        {
            InputBinding[] bindings =
            {
                new InputBinding("Steer", KeyCode.D, KeyCode.A, invert: true, negativeInvert: true),
                new InputBinding("Boost", KeyCode.Space, doubleTap: true),
            };
            XmlSerializer serializer = new XmlSerializer(typeof(InputBinding[]));
            StringWriter writer = new StringWriter();
            serializer.Serialize(writer, bindings);
            string xml = writer.ToString();

            InputBinding[] read = (InputBinding[])serializer.Deserialize(new StringReader(xml));

            Assert.Contains("<Binding action=\"Boost\" input=\"Space\" doubleTap=\"true\" />", xml);
            Assert.Equal(bindings, read);
            Assert.Equal("Action: Steer, Input: D (Invert), A (Invert)", read[0].ToString());
        }

        [Fact]
        public void FindBindingAnswersAnInvalidBindingForAnUnknownAction()
        {
            InputBinding[] bindings = { new InputBinding("Boost", KeyCode.Space) };

            Assert.Equal("Space", InputUtility.FindBinding("Boost", bindings).input);
            Assert.False(InputUtility.FindBinding("Jump", bindings).IsValid);
        }
    }
}
