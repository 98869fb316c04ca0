/*
 * Stores one client's survey answers for a project: integer scores for overall satisfaction,
 * recommendation likelihood and nine service areas, plus three free-text fields.
 */
using AMPClassLibrary.Models;

namespace AMPClassLibrary.Projects;

public class ClientSatisfactionSurvey 
{
    public Guid ID { get; set; }

    /// <summary>
    /// Nullable, unlike ClientID and ProjectID, so a survey can be saved without a company link.
    /// </summary>
    public Guid? ClientCompanyID { get; set; }
    public virtual ClientCompany ClientCompany { get; set; }

    public Guid ClientID { get; set; }
    public virtual Client Client { get; set; }

    public Guid ProjectID { get; set; }
    public virtual Project Project { get; set; }

    /// <summary>
    /// No range is enforced on any score here; any int is accepted.
    /// </summary>
    public int OverallSatisfaction { get; set; }

    public int RecommendationLikelihood { get; set; }

    public int DataVisualizationQuality { get; set; }
    public int ResponsivenessAndCommunication { get; set; }
    public int BusinessNeedsUnderstanding { get; set; }
    public int ProjectTimeliness { get; set; }
    public int TechnicalExpertise { get; set; }
    public int SolutionEffectiveness { get; set; }
    public int DeliverableQuality { get; set; }
    public int ValueForMoney { get; set; }
    public int PostDeliverySupport { get; set; }
    public string PositiveFeedback { get; set; }
    public string ImprovementSuggestions { get; set; }
    public string AdditionalComments { get; set; }
}
