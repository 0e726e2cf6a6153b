using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Random = System.Random;
using Strings = System.String;

/// <summary>
/// Parses the tutorial definitions in the Resources asset "Xml/Tutors" once, when Instance is first
/// read, into Data keyed by level. The private constructor streams the XML and uses document order
/// to decide ownership. A tutor element creates a new TutorData, and each step is added to the
/// latest tutor. Each index is added to the latest step. If the asset is missing, Data stays null.
/// </summary>
public class TutorXMLReader
{
    private static TutorXMLReader _instance;
    public Dictionary<int, TutorData> Data;

    private static Dictionary<string, int> rd;

    private TutorXMLReader()
    {
        var xml = Resources.Load("Xml/Tutors") as TextAsset;
        if (!xml)
            return;

        var fileContents = new StringReader(xml.text);
        var reader = System.Xml.XmlReader.Create(fileContents);

        TutorData currentData = new TutorData();
        TutorStep currentStep = new TutorStep();
        Data = new Dictionary<int, TutorData>();

        while (reader.Read())
        {
            // Only start elements are handled; end elements and text are skipped, so a tag's
            // position in the document, not its nesting, decides its parent.
            if (!reader.IsStartElement())
                continue;

            switch (reader.Name)
            {
                case "tutor":
                currentData = new TutorData() {
                    Steps = new List<TutorStep>(),
                    BoostersDisabled = new List<int>()
                };

                // The comma-separated attribute is split and empty pieces are skipped, so "1,,3"
                // disables boosters 1 and 3. Any other piece that is not an integer makes
                // int.Parse throw.
                var boosters = reader["boosterDisabled"].Split(new char[] {','});
                foreach (var b in boosters)
                {
                    if (b == Strings.Empty) continue;
                    currentData.BoostersDisabled.Add(int.Parse(b));
                }
                // A missing level attribute defaults to 0, and a duplicate level makes
                // Dictionary.Add throw.
                Data.Add(XmlUtil.GetInt(reader, "level", 0), currentData);
                break;

                case "step":
                // Missing attributes default to -1 for random_seed and 0 for x and y.
                currentStep = new TutorStep()
                {
                    TextKey = reader.GetAttribute("textKey"),
                    Candies = new List<Index2D>(),
                    RandomSeed = XmlUtil.GetInt(reader, "random_seed", -1),
                    Position = new Vector2(XmlUtil.GetFloat(reader, "x", 0), XmlUtil.GetFloat(reader, "y", 0))
                };
                currentData.Steps.Add(currentStep);
                break;

                case "index":
                // Each index element adds a pair of integers to the step most recently read.
                currentStep.Candies.Add(new Index2D(XmlUtil.GetInt(reader, "x", 0), XmlUtil.GetInt(reader, "y", 0)));
                break;
            }
        }
        reader.Close();
    }

    public static TutorXMLReader Instance
    {
        get
        {
            return _instance ?? (_instance = new TutorXMLReader());
        }
    }
} // End of class
