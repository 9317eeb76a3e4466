using System;
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// This class reads and administrates all the possible levels
/// and language dictionaries
/// </summary>
public class BoardImageController
{
    /// <summary>
    /// A board paired with the hidden words that fit it; boardImageCandidate stays null until a
    /// candidate is chosen.
    /// </summary>
    public class ImageAndHiddenObjectCandidates
    {
        //variables
        public BoardImage boardImageCandidate;
        public List<BoardImageHiddenObject> hiddenObjectCandidateList; //in order of priority

        public ImageAndHiddenObjectCandidates()
        {
            boardImageCandidate = null;
            hiddenObjectCandidateList = new List<BoardImageHiddenObject>();
        }
    }

    //variables
    //key = image category
    private Dictionary<string, List<BoardImage>> boardImagesByCategory;
    /// <summary>
    /// Keyed by board image ID; addBoardImage also adds empty entries keyed by category names.
    /// </summary>
    private Dictionary<string, List<BoardImageHiddenObject>> hiddenObjectsByImage;
    //list for images only for arcade
    private List<BoardImage> boardImagesForArcade;

    //constructor
    public BoardImageController()
    {
        boardImagesByCategory = new Dictionary<string, List<BoardImage>>();
        hiddenObjectsByImage = new Dictionary<string, List<BoardImageHiddenObject>>();
        boardImagesForArcade = new List<BoardImage>();
    }

    //load json data -----------------------------------------------

    public void loadHiddenObjectsAndBoardImages(string fileRoute, string language)
    {
        BoardImage[] boardImages;
        // Resources.Load returns null for a missing asset, so json.text throws if the file for
        // this language is absent.
        TextAsset json = Resources.Load<TextAsset>(fileRoute + "BoardImages_" + language);
        boardImages = JsonHelper.FromJson<BoardImage>(json.text);

        foreach (BoardImage bi in boardImages)
        {
            //call method to split wordDifficulty categories (same things with "categories")
            bi.processWordDifficultyListsAfterLoading();
            
            //only add if the board image has a category
            if (bi.getCategories().Count == 0)
            {
                // Boards without any category are dropped, including from the arcade list, since
                // addBoardImage is never reached.
                continue;
            }

            // Board processing must finish before hidden words are added, though addHiddenObject
            // does not depend on boards existing.
            addBoardImage(bi);
        }

        //same for hidden Objects
        json = Resources.Load<TextAsset>(fileRoute + "HiddenObjects_" + language);
        BoardImageHiddenObject[] hiddenObjects = JsonHelper.FromJson<BoardImageHiddenObject>(json.text);

        foreach (BoardImageHiddenObject ho in hiddenObjects)
        {
            ho.processImageBoardIDsListAfterLoading();
            addHiddenObject(ho);
        }
    }

    /// <summary>
    /// Reading index 0 throws for an empty image ID.
    /// </summary>
    public void addBoardImage(BoardImage boardImageParam)
    {
        //if it has an id for arcade, add it to arcade too (check that it does not exists)
        if (boardImageParam.getImageID()[0] == GameManager.ARCADE_IMAGE_PREFIX)
        {
            // Contains compares by reference, so a second object with the same ID is still added.
            if (boardImagesForArcade.Contains(boardImageParam))
            {
                //do not add to list because it exists
            }
            else
            {
                // Arcade boards with no words at all are rejected and also skip category
                // registration because of this early return.
                if(boardImageParam.getWordsInAllDifficulties().Count == 0)
                {
                    //unacceptable size for minimum num of words
                    return;
                }
                else
                {
                    boardImagesForArcade.Add(boardImageParam);
                }
            }
        }//end if code is for arcade 

        //do for every category of the board image
        foreach (string category in boardImageParam.getCategories())
        {

            //if category exists, we add it into the category, else we create a new category list containing the param
            if (boardImagesByCategory.ContainsKey(category))
            {
                boardImagesByCategory[category].Add(boardImageParam);
            }
            else
            {
                boardImagesByCategory[category] = new List<BoardImage>();
                boardImagesByCategory[category].Add(boardImageParam);
                // This entry is keyed by category, not image ID, so a category name equal to an
                // image ID would share the hidden-word list.
                hiddenObjectsByImage[category] = new List<BoardImageHiddenObject>();
            }
        }//end for every category of boardImage
    }

    public void addHiddenObject(BoardImageHiddenObject hiddenObjectParam)
    {
        //do for every boardImage which contains that hiddenObject
        foreach (string boardImageID in hiddenObjectParam.getImageBoardIDs())
        {
            // Duplicate hidden words are appended, so a board can list the same word twice as a
            // candidate.
            if (hiddenObjectsByImage.ContainsKey(boardImageID))
            {
                //should not be two hiddenObjects with the same ID but, if it happens, it wont overwrite the first one
                hiddenObjectsByImage[boardImageID].Add(hiddenObjectParam);
            }
            else
            {
                hiddenObjectsByImage[boardImageID] = new List<BoardImageHiddenObject>();
                hiddenObjectsByImage[boardImageID].Add(hiddenObjectParam);
            }
        }
    }

    //get methods

    public List<BoardImage> getBoardImageListByCategory(string categoryID)
    {
        //return the boardImage List of some category or a new list if it does not exists
        if (boardImagesByCategory.ContainsKey(categoryID))
            return boardImagesByCategory[categoryID];
        // A new empty list is returned so callers never get null, but adding to it does not
        // register anything.
        return new List<BoardImage>();
    }

    //Here I get the boardImages that "I can play", those that in some difficulty have more 
    //or equal words than I need according to the parameter.
    //I will decide the possible boardImages according to how many words the level needs from
    //each categorie and the maxsize, also if for those boardImages, I can find a hidden word if
    //the level requires it

    public List<ImageAndHiddenObjectCandidates> getBoardImageListByCategoryAndMaxLength(string categoryID,
        int numWords, bool wordsInDifficulty0, bool wordsInDifficulty1, bool wordsInDifficulty2,
        bool wordsInDifficulty3, bool wordsInDifficulty4, bool hiddenObjectNeeded, int maxSize)
    {
        //<boardImage, hiddenObject> posible candidates
        List<ImageAndHiddenObjectCandidates> returnList = new List<ImageAndHiddenObjectCandidates>();
        
        // Candidates for normal levels: the word count is summed over the enabled difficulties, so
        // one difficulty may supply them all.
        foreach (BoardImage boardImage in getBoardImageListByCategory(categoryID))
        {
            //do not get boardImages that can serve for arcade
            if (boardImage.getImageID()[0] == GameManager.ARCADE_IMAGE_PREFIX)
            {
                // Arcade-prefixed boards are reserved for the arcade queries.
                continue;
            }

            // Example: difficulties 0 and 2 enabled with 3 and 4 short-enough words gives 7, which
            // passes numWords 6.
            int wordCount = 0;
            //with this I am sure that there are at least numWords over all the difficulties
            if (wordsInDifficulty0)
                wordCount = wordCount + (boardImage.getWordsLowerOrEqualGivenLengthByDifficultyIndex(0, maxSize).Count);
            if (wordsInDifficulty1)
                wordCount = wordCount + (boardImage.getWordsLowerOrEqualGivenLengthByDifficultyIndex(1, maxSize).Count);
            if (wordsInDifficulty2)
                wordCount = wordCount + (boardImage.getWordsLowerOrEqualGivenLengthByDifficultyIndex(2, maxSize).Count);
            if (wordsInDifficulty3)
                wordCount = wordCount + (boardImage.getWordsLowerOrEqualGivenLengthByDifficultyIndex(3, maxSize).Count);
            if (wordsInDifficulty4)
                wordCount = wordCount + (boardImage.getWordsLowerOrEqualGivenLengthByDifficultyIndex(4, maxSize).Count);

            // Only boards that can supply enough words are considered; the hidden-word check comes
            // after.
            if (wordCount >= numWords)
            {
                //if there are more words than we need, now check the length of the hidden object count

                //if we need a hidden object, get only the images that have one with the lenght up to maxLength
                if (hiddenObjectNeeded)
                {
                    //the image must have hidden object candidates then...
                    if (hiddenObjectsByImage.ContainsKey(boardImage.getImageID()))
                    {
                        //now get all the size-valid hidden object candidates by the order they are in the list
                        //if there is at least one candidate, add it into the returnList

                        bool firstCandidateAdded = false;
                        // A board with hidden words but none short enough is not returned at all
                        // when a hidden word is needed.
                        ImageAndHiddenObjectCandidates tuple = new ImageAndHiddenObjectCandidates();
                        
                        foreach (BoardImageHiddenObject hiddenObject in hiddenObjectsByImage[boardImage.getImageID()])
                        {
                            // A hidden word longer than maxSize could not fit on the board, so it
                            // is skipped.
                            if (hiddenObject.getWord().Length <= maxSize)
                            {
                                //if no candidates added yet, means this is the first one, and therefore
                                //we save the image too, because we have to use it too.
                                //else, we just have to add the hidden object
                                if (firstCandidateAdded == false)
                                {
                                    tuple.boardImageCandidate = boardImage;
                                    tuple.hiddenObjectCandidateList.Add(hiddenObject);
                                    firstCandidateAdded = true;
                                }
                                else
                                {
                                    tuple.hiddenObjectCandidateList.Add(hiddenObject);
                                }
                            }
                        }
                        
                        // Candidates keep the order they were loaded in, which callers treat as
                        // priority.
                        if (firstCandidateAdded)
                        {
                            returnList.Add(tuple);
                        }
                    }
                }
                else //hidden object not needed, then we return only the board image
                {                    
                    ImageAndHiddenObjectCandidates tuple = new ImageAndHiddenObjectCandidates();
                    tuple.boardImageCandidate = boardImage;
                    returnList.Add(tuple);
                }
            }
        }

        return returnList;
    }

    /// <summary>
    /// Unlike the summing variant, each difficulty must meet its own minimum; a required count of 0
    /// makes that difficulty optional.
    /// </summary>
    public List<ImageAndHiddenObjectCandidates> getBoardImageListByCategoryNumOfWordsInDifficultyAndMaxLength(string categoryID,
        int wordsInDifficulty0, int wordsInDifficulty1, int wordsInDifficulty2,
        int wordsInDifficulty3, int wordsInDifficulty4, bool hiddenObjectNeeded, int maxSize)
    {
        //<boardImage, hiddenObject> possible candidates
        List<ImageAndHiddenObjectCandidates> returnList = new List<ImageAndHiddenObjectCandidates>();

        foreach (BoardImage boardImage in getBoardImageListByCategory(categoryID))
        {
            //do not get boardImages that can serve for arcade
            if (boardImage.getImageID()[0] == GameManager.ARCADE_IMAGE_PREFIX)
            {
                continue;
            }

            //get the size-valid words according to the difficulty and the maxSize
            if (boardImage.getWordsLowerOrEqualGivenLengthByDifficultyIndex(0, maxSize).Count >= wordsInDifficulty0 &&
                boardImage.getWordsLowerOrEqualGivenLengthByDifficultyIndex(1, maxSize).Count >= wordsInDifficulty1 &&
                boardImage.getWordsLowerOrEqualGivenLengthByDifficultyIndex(2, maxSize).Count >= wordsInDifficulty2 &&
                boardImage.getWordsLowerOrEqualGivenLengthByDifficultyIndex(3, maxSize).Count >= wordsInDifficulty3 &&
                boardImage.getWordsLowerOrEqualGivenLengthByDifficultyIndex(4, maxSize).Count >= wordsInDifficulty4)
            {
                //if there are more words than we need, now check the length of the hidden object count
                //if we need a hidden object, get only the images that have one with the lenght up to maxLength
                if (hiddenObjectNeeded)
                {
                    //the image must have hidden object candidates then...
                    if (hiddenObjectsByImage.ContainsKey(boardImage.getImageID()))
                    {
                        //now get all the size-valid hidden object candidates by the order they are in the list
                        //if there is at least one candidate, add it into the returnList

                        bool firstCandidateAdded = false;
                        ImageAndHiddenObjectCandidates tuple = new ImageAndHiddenObjectCandidates();

                        foreach (BoardImageHiddenObject hiddenObject in hiddenObjectsByImage[boardImage.getImageID()])
                        {
                            // Same length rule as the other queries so hidden words fit the board.
                            if (hiddenObject.getWord().Length <= maxSize)
                            {
                                //if no candidates added yet, means this is the first one, and therefore
                                //we save the image too, because we have to use it too.
                                //else, we just have to add the hidden object
                                if (firstCandidateAdded == false)
                                {
                                    tuple.boardImageCandidate = boardImage;
                                    tuple.hiddenObjectCandidateList.Add(hiddenObject);
                                    firstCandidateAdded = true;
                                }
                                else
                                {
                                    tuple.hiddenObjectCandidateList.Add(hiddenObject);
                                }
                            }
                        }

                        if (firstCandidateAdded)
                        {
                            returnList.Add(tuple);
                        }
                    }
                }
                else //hidden object not needed, then we return only the board image
                {
                    ImageAndHiddenObjectCandidates tuple = new ImageAndHiddenObjectCandidates();
                    tuple.boardImageCandidate = boardImage;
                    returnList.Add(tuple);
                }
            }
        }

        return returnList;
    }

    //for arcade
    public List<ImageAndHiddenObjectCandidates> getBoardImageListByCategoryNumOfWordsInDifficultyAndMaxLengthForArcade(string categoryID,
        int wordsInDifficulty0, int wordsInDifficulty1, int wordsInDifficulty2,
        int wordsInDifficulty3, int wordsInDifficulty4, bool hiddenObjectNeeded, int maxSize)
    {
        //<boardImage, hiddenObject> possible candidates
        List<ImageAndHiddenObjectCandidates> returnList = new List<ImageAndHiddenObjectCandidates>();

        foreach (BoardImage boardImage in getBoardImageListByCategory(categoryID))
        {
            //do not get boardImages that CAN NOT serve for arcade
            if (boardImage.getImageID()[0] != GameManager.ARCADE_IMAGE_PREFIX)
            {
                continue;
            }

            //get the size-valid words according to the difficulty and the maxSize
            if (boardImage.getWordsLowerOrEqualGivenLengthByDifficultyIndex(0, maxSize).Count >= wordsInDifficulty0 &&
                boardImage.getWordsLowerOrEqualGivenLengthByDifficultyIndex(1, maxSize).Count >= wordsInDifficulty1 &&
                boardImage.getWordsLowerOrEqualGivenLengthByDifficultyIndex(2, maxSize).Count >= wordsInDifficulty2 &&
                boardImage.getWordsLowerOrEqualGivenLengthByDifficultyIndex(3, maxSize).Count >= wordsInDifficulty3 &&
                boardImage.getWordsLowerOrEqualGivenLengthByDifficultyIndex(4, maxSize).Count >= wordsInDifficulty4)
            {
                //if there are more words than we need, now check the length of the hidden object count
                //if we need a hidden object, get only the images that have one with the lenght up to maxLength
                if (hiddenObjectNeeded)
                {
                    //the image must have hidden object candidates then...
                    if (hiddenObjectsByImage.ContainsKey(boardImage.getImageID()))
                    {
                        //now get all the size-valid hidden object candidates by the order they are in the list
                        //if there is at least one candidate, add it into the returnList

                        bool firstCandidateAdded = false;
                        ImageAndHiddenObjectCandidates tuple = new ImageAndHiddenObjectCandidates();

                        foreach (BoardImageHiddenObject hiddenObject in hiddenObjectsByImage[boardImage.getImageID()])
                        {
                            // Hidden words follow the same maxSize limit as the arcade board
                            // words.
                            if (hiddenObject.getWord().Length <= maxSize)
                            {
                                //if no candidates added yet, means this is the first one, and therefore
                                //we save the image too, because we have to use it too.
                                //else, we just have to add the hidden object
                                if (firstCandidateAdded == false)
                                {
                                    tuple.boardImageCandidate = boardImage;
                                    tuple.hiddenObjectCandidateList.Add(hiddenObject);
                                    firstCandidateAdded = true;
                                }
                                else
                                {
                                    tuple.hiddenObjectCandidateList.Add(hiddenObject);
                                }
                            }
                        }

                        if (firstCandidateAdded)
                        {
                            returnList.Add(tuple);
                        }
                    }
                }
                else //hidden object not needed, then we return only the board image
                {
                    ImageAndHiddenObjectCandidates tuple = new ImageAndHiddenObjectCandidates();
                    tuple.boardImageCandidate = boardImage;
                    returnList.Add(tuple);
                }
            }
        }

        return returnList;
    }

    //for arcade and now with the max length
    public List<ImageAndHiddenObjectCandidates> getBoardImageListByCategoryAndMaxLengthForArcade(string categoryID, int numWords, 
    bool wordsInDifficulty0, bool wordsInDifficulty1, bool wordsInDifficulty2,
    bool wordsInDifficulty3, bool wordsInDifficulty4, bool hiddenObjectNeeded, int maxSize)
    {
        //<boardImage, hiddenObject> posible candidates
        List<ImageAndHiddenObjectCandidates> returnList = new List<ImageAndHiddenObjectCandidates>();

        foreach (BoardImage boardImage in getBoardImageListByCategory(categoryID))
        {
            //do not get boardImages that CAN NOT serve for arcade
            if (boardImage.getImageID()[0] != GameManager.ARCADE_IMAGE_PREFIX)
            {
                continue;
            }

            // Counts only short-enough words from enabled difficulties, so disabled ones never add
            // to the total.
            int wordCount = 0;
            //with this I am sure that there are at least numWords over all the difficulties
            if(wordsInDifficulty0)
                wordCount = wordCount + (boardImage.getWordsLowerOrEqualGivenLengthByDifficultyIndex(0, maxSize).Count);
            if(wordsInDifficulty1)
                wordCount = wordCount + (boardImage.getWordsLowerOrEqualGivenLengthByDifficultyIndex(1, maxSize).Count);
            if(wordsInDifficulty2)
                wordCount = wordCount + (boardImage.getWordsLowerOrEqualGivenLengthByDifficultyIndex(2, maxSize).Count);
            if(wordsInDifficulty3)
                wordCount = wordCount + (boardImage.getWordsLowerOrEqualGivenLengthByDifficultyIndex(3, maxSize).Count);
            if(wordsInDifficulty4)
                wordCount = wordCount + (boardImage.getWordsLowerOrEqualGivenLengthByDifficultyIndex(4, maxSize).Count);

            if (wordCount >= numWords)
            {
                //if there are more words than we need, now check the length of the hidden object count
                
                //if we need a hidden object, get only the images that have one with the lenght up to maxLength
                if (hiddenObjectNeeded)
                {
                    //the image must have hidden object candidates then...
                    if (hiddenObjectsByImage.ContainsKey(boardImage.getImageID()))
                    {
                        //now get all the size-valid hidden object candidates by the order they are in the list
                        //if there is at least one candidate, add it into the returnList

                        bool firstCandidateAdded = false;
                        ImageAndHiddenObjectCandidates tuple = new ImageAndHiddenObjectCandidates();

                        foreach (BoardImageHiddenObject hiddenObject in hiddenObjectsByImage[boardImage.getImageID()])
                        {
                            if (hiddenObject.getWord().Length <= maxSize)
                            {
                                //if no candidates added yet, means this is the first one, and therefore
                                //we save the image too, because we have to use it too.
                                //else, we just have to add the hidden object
                                if (firstCandidateAdded == false)
                                {
                                    tuple.boardImageCandidate = boardImage;
                                    tuple.hiddenObjectCandidateList.Add(hiddenObject);
                                    firstCandidateAdded = true;
                                }
                                else
                                {
                                    tuple.hiddenObjectCandidateList.Add(hiddenObject);
                                }
                            }
                        }

                        if (firstCandidateAdded)
                        {
                            returnList.Add(tuple);
                        }
                    }
                }
                else //hidden object not needed, then we return only the board image
                {                    
                    ImageAndHiddenObjectCandidates tuple = new ImageAndHiddenObjectCandidates();
                    tuple.boardImageCandidate = boardImage;
                    returnList.Add(tuple);
                }
            }
        }

        return returnList;
    }
    
    public List<string> getAllImageCategories()
    {
        // A copy of the keys, so callers can change it without altering the map.
        return new List<string>(boardImagesByCategory.Keys);
    }

    /// <summary>
    /// Returns the stored list itself for known IDs; callers that change it change the lookup.
    /// </summary>
    public List<BoardImageHiddenObject> getAllHiddenObjectsByImageID(string s)
    {
        if (hiddenObjectsByImage.ContainsKey(s))
            return hiddenObjectsByImage[s];
        return new List<BoardImageHiddenObject>();
    }

    /// <summary>
    /// Linear search by ID; returns null when no arcade board matches.
    /// </summary>
    public BoardImage getBoardImageByIDForArcade(string imageID)
    {
        foreach(BoardImage b in boardImagesForArcade)
        {
            if(b.getImageID() == imageID)
            {
                return b;
            }
        }
        
        return null;
    }

    public List<BoardImage> getAllImagesForArcade()
    {
        // The live list, so changes by callers affect later arcade lookups.
        return boardImagesForArcade;
    }
}
